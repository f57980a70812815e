// Stand-in for UnityEngine.GameObject (the engine is not here): a named object holding a Transform
// and components, with its own active flag, layer and tag. AddComponent adds [RequireComponent] types
// first and sends Awake/OnEnable at once when the object is live (Engine.cs); GetComponent* find
// subclasses and interfaces, the InChildren/InParent forms skip inactive objects unless asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool isPrefab, dontDestroyOnLoad, destroying;
		readonly Transform m_Transform;

		/// <summary>
		/// Any int is accepted here, unlike Unity, which rejects a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer;
		/// <summary>
		/// No check that the tag is defined, unlike Unity, which throws on an undefined tag.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			components.Add(m_Transform);
			Engine.objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		/// <summary>Active in the scene: takes part in the lifecycle and in Find*.</summary>
		internal bool IsLive
		{
			get
			{
				if (destroyed || destroying) return false;
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.isPrefab) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Engine.Refresh(this);
		}

		/// <summary>
		/// A plain string comparison in this stub; Unity reports an error for a tag that is not
		/// defined.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || typeof(Transform).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent: '" + componentType.Name + "' cannot be added to '" + m_Name + "'");
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (r != null && GetComponent(r) == null) AddComponent(r);
			}
			if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
			{
				Debug.LogError("Can't add component '" + componentType.Name + "' to " + m_Name + " because such a component is already added to the game object!");
				return null;
			}
			Component c = Engine.CreateComponent(this, componentType);
			if (c is MonoBehaviour b) Engine.UpdateState(b);
			return c;
		}

		// --- GetComponent family ---

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components) if (c is T t) result.Add(t);
			return result.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(m_Transform, includeInactive, found, true);
			return found.Count > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(m_Transform, includeInactive, found, false);
			return found.ToArray();
		}

		static bool Collect<T>(Transform t, bool includeInactive, List<T> found, bool firstOnly)
		{
			GameObject go = t.m_GameObject;
			if (!includeInactive && !go.activeInHierarchy) return false;
			foreach (Component c in go.components)
			{
				if (c is T x)
				{
					found.Add(x);
					if (firstOnly) return true;
				}
			}
			foreach (Transform child in t.children)
				if (Collect(child, includeInactive, found, firstOnly) && firstOnly) return true;
			return false;
		}

		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				foreach (Component c in t.m_GameObject.components) if (c is T x) return x;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				foreach (Component c in t.m_GameObject.components) if (c is T x) found.Add(x);
			}
			return found.ToArray();
		}

		// --- Messages ---

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// Behaviours on inactive objects receive the message here. Unity sends no messages to
			// inactive objects.
			if (!Engine.SendMessageToBehaviours(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
