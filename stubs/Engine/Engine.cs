// Stand-in for the engine's player loop (the engine is not here; this class has no Unity
// counterpart and is the host's handle): Step runs one frame in the engine's order (Start before a
// behaviour's first Update, Update, coroutines, frame hooks of other subsystems, LateUpdate, end of
// frame coroutines, destroys and scene loads, input edges); the lifecycle messages are found by
// reflection (public or private, cached per type) and a thrown exception is logged, not raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Action> frameHooks = new List<Action>();
		static readonly List<Action> resetHooks = new List<Action>();
		static readonly List<Func<bool>> busyProbes = new List<Func<bool>>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static int buildDepth;
		static bool anyDestroyed;

		// --- host API ---

		public static void Step(float dt)
		{
			Time.Advance(dt);
			RunStarts();
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.update != null && b.onEnabled && b.started && !b.destroyed) Run(b.update, b);
			}
			RunCoroutines(false);
			for (int i = 0; i < frameHooks.Count; i++) Run(frameHooks[i], null);
			n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.lateUpdate != null && b.onEnabled && b.started && !b.destroyed) Run(b.lateUpdate, b);
			}
			RunCoroutines(true);
			ProcessDestroys();
			SceneManager.ProcessPending();
			Compact();
			Input.EndFrame();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			buildDepth = 0;
			anyDestroyed = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Resources.Reset();
			SceneManager.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			foreach (Action hook in resetHooks.ToArray()) hook();
		}

		/// <summary>Called once per frame after Update and the coroutines, before LateUpdate.</summary>
		public static void AddFrameHook(Action hook) { frameHooks.Add(hook); }

		internal static event Action FrameHooks { add { frameHooks.Add(value); } remove { frameHooks.Remove(value); } }

		public static void AddBusyProbe(Func<bool> probe) { busyProbes.Add(probe); }

		/// <summary>Called at the end of Reset, for subsystems to clear their own state.</summary>
		public static void AddResetHook(Action hook) { resetHooks.Add(hook); }

		/// <summary>Work pending: probes, running coroutines, (delayed) destroys, a scene load.</summary>
		public static bool Busy
		{
			get
			{
				if (pendingDestroys.Count > 0 || SceneManager.HasPending) return true;
				foreach (Coroutine c in coroutines) if (!c.done && c.owner.m_GameObject.IsLive) return true;
				foreach (Func<bool> probe in busyProbes) if (probe()) return true;
				return false;
			}
		}

		/// <summary>OnApplicationQuit to every live behaviour, then everything is destroyed.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.m_GameObject.IsLive) Call(b, b.messages.onApplicationQuit, null);
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && (object)go.transform.m_Parent == null) DestroyNow(go);
			Compact();
		}

		/// <summary>While building, Awake and OnEnable wait; EndBuild sends them to every live object.</summary>
		public static void BeginBuild() { buildDepth++; }

		public static void EndBuild()
		{
			if (buildDepth > 0 && --buildDepth > 0) return;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && (object)go.transform.m_Parent == null) Refresh(go);
		}

		// --- lifecycle ---

		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.components.Add(c);
			if (c is MonoBehaviour b)
			{
				b.messages = Messages.For(type);
				b.update = b.messages.Delegate(b, b.messages.update);
				b.lateUpdate = b.messages.Delegate(b, b.messages.lateUpdate);
				behaviours.Add(b);
			}
			return c;
		}

		/// <summary>Sends the missing Awake / OnEnable / OnDisable to every behaviour under root.</summary>
		internal static void Refresh(GameObject root)
		{
			if (buildDepth > 0) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(root.transform, list);
			foreach (MonoBehaviour b in list) UpdateState(b);
		}

		static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
		{
			foreach (Component c in t.m_GameObject.components) if (c is MonoBehaviour b) list.Add(b);
			foreach (Transform child in t.children) CollectBehaviours(child, list);
		}

		internal static void UpdateState(MonoBehaviour b)
		{
			if (b.destroyed || buildDepth > 0) return;
			bool live = b.m_GameObject.IsLive;
			if (live && !b.awoken)
			{
				b.awoken = true;
				Call(b, b.messages.awake, null);
				live = !b.destroyed && b.m_GameObject.IsLive;
			}
			bool on = live && b.m_Enabled;
			if (on != b.onEnabled)
			{
				b.onEnabled = on;
				Call(b, on ? b.messages.onEnable : b.messages.onDisable, null);
			}
			if (!live && b.coroutines > 0) StopCoroutines(b, null);
		}

		static void RunStarts()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.onEnabled && !b.started && !b.destroyed)
				{
					b.started = true;
					Call(b, b.messages.start, null);
				}
			}
		}

		// --- destroying ---

		internal static void ScheduleDestroy(Object obj, float time)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void ProcessDestroys()
		{
			for (int i = 0; i < pendingDestroys.Count;)
			{
				KeyValuePair<Object, float> p = pendingDestroys[i];
				if (p.Value > Time.time && !Object.IsNull(p.Key)) { i++; continue; }
				pendingDestroys.RemoveAt(i);
				DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			anyDestroyed = true;
			if (obj is GameObject go)
			{
				List<MonoBehaviour> list = new List<MonoBehaviour>();
				List<GameObject> gos = new List<GameObject>();
				CollectObjects(go.transform, gos);
				foreach (GameObject g in gos) g.destroying = true;
				CollectBehaviours(go.transform, list);
				foreach (MonoBehaviour b in list) Disable(b);
				foreach (MonoBehaviour b in list) if (b.awoken) Call(b, b.messages.onDestroy, null);
				if ((object)go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
				go.transform.m_Parent = null;
				foreach (GameObject g in gos)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			}
			else if (obj is Component c)
			{
				// Unlike Unity, no [RequireComponent] check is made here. Unity refuses to remove
				// a component that another component on the same object requires, logs an error
				// and keeps it.
				if (c is MonoBehaviour b)
				{
					Disable(b);
					if (b.awoken) Call(b, b.messages.onDestroy, null);
				}
				c.m_GameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void Disable(MonoBehaviour b)
		{
			if (b.onEnabled)
			{
				b.onEnabled = false;
				Call(b, b.messages.onDisable, null);
			}
			if (b.coroutines > 0) StopCoroutines(b, null);
		}

		static void CollectObjects(Transform t, List<GameObject> list)
		{
			list.Add(t.m_GameObject);
			foreach (Transform child in t.children) CollectObjects(child, list);
		}

		static void Compact()
		{
			if (!anyDestroyed) return;
			anyDestroyed = false;
			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// --- messages ---

		/// <summary>Calls method (0 or 1 parameter) on every behaviour of go, enabled or not, as the engine
		/// does for trigger and animation events. False when no behaviour has it.</summary>
		internal static bool SendMessageToBehaviours(GameObject go, string method, object arg)
		{
			if (Object.IsNull(go)) return false;
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && !b.destroyed)
				{
					MethodInfo m = b.messages.Get(method);
					if (m == null) continue;
					found = true;
					Call(b, m, arg);
				}
			}
			return found;
		}

		static void Call(MonoBehaviour b, MethodInfo m, object arg)
		{
			if (m == null) return;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
				object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine && b.m_GameObject.IsLive) StartCoroutine(b, routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e, b);
			}
		}

		static void Run(Action action, Object context)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e, context); }
		}

		/// <summary>The message methods of one behaviour type.</summary>
		internal sealed class Messages
		{
			static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
			readonly Type type;
			readonly Dictionary<string, MethodInfo> byName = new Dictionary<string, MethodInfo>();
			internal MethodInfo awake, start, update, lateUpdate, onEnable, onDisable, onDestroy, onApplicationQuit;

			Messages(Type type)
			{
				this.type = type;
				awake = Find("Awake", 0);
				start = Find("Start", 0);
				update = Find("Update", 0);
				lateUpdate = Find("LateUpdate", 0);
				onEnable = Find("OnEnable", 0);
				onDisable = Find("OnDisable", 0);
				onDestroy = Find("OnDestroy", 0);
				onApplicationQuit = Find("OnApplicationQuit", 0);
			}

			internal static Messages For(Type type)
			{
				if (!cache.TryGetValue(type, out Messages m)) cache[type] = m = new Messages(type);
				return m;
			}

			internal MethodInfo Get(string name)
			{
				if (!byName.TryGetValue(name, out MethodInfo m)) byName[name] = m = Find(name, 1);
				return m;
			}

			MethodInfo Find(string name, int maxParams)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParams) return m;
				return null;
			}

			internal Action Delegate(MonoBehaviour b, MethodInfo m)
			{
				if (m == null) return null;
				if (m.ReturnType == typeof(void)) return (Action)m.CreateDelegate(typeof(Action), b);
				return () => Call(b, m, null);
			}
		}
	}
}
