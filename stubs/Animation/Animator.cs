// Stand-in for UnityEngine.Animator (the engine is not here): no state machine or curves. The host gives it
// its clips (public `clips`); Play/CrossFade(state) makes that state current from its start, and the clip
// named after the state fires its AnimationEvents in time order as scaled time (times `speed`) passes, by
// calling the named method on the MonoBehaviours of the animator's object (with the event's string, int,
// float, object or the event itself when the method takes one parameter). SetTrigger plays the state named
// after the trigger when there is such a clip. A state is pending (Engine.Busy) until its clip has reached
// its length and fired all its events.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		static readonly List<Animator> running = new List<Animator>();

		static Animator()
		{
			Engine.AddFrameHook(Tick);
			Engine.AddBusyProbe(() => running.Exists(a => a != null && a.isActiveAndEnabled && a.Pending));
			Engine.AddResetHook(running.Clear);
		}

		public List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] float m_Speed = 1f;
		[NonSerialized] Dictionary<string, object> parameters;
		[NonSerialized] string m_State;
		[NonSerialized] AnimationClip m_Clip;
		[NonSerialized] float m_Time;
		[NonSerialized] int m_NextEvent;

		public float speed { get => m_Speed; set => m_Speed = value; }
		// The state last played (null before any)
		public string currentState => m_State;

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			m_State = stateName;
			m_Clip = clips.Find(c => c != null && c.name == stateName);
			m_Time = float.IsNegativeInfinity(normalizedTime) || m_Clip == null ? 0f : normalizedTime * m_Clip.length;
			// events before a given start time are skipped
			m_NextEvent = 0;
			if (m_Clip != null) while (m_NextEvent < m_Clip.eventCount && m_Clip.EventAt(m_NextEvent).time < m_Time) m_NextEvent++;
			if (!running.Contains(this)) running.Add(this);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
			=> Play(stateName, layer, normalizedTimeOffset);

		object Get(string name) => parameters != null && parameters.TryGetValue(name, out object v) ? v : null;
		void Set(string name, object value) => (parameters ??= new Dictionary<string, object>())[name] = value;
		public void SetFloat(string name, float value) => Set(name, value);
		public float GetFloat(string name) => Get(name) is float f ? f : 0f;
		public bool GetBool(string name) => Get(name) is bool b && b;
		public void SetTrigger(string name)
		{
			if (clips.Exists(c => c != null && c.name == name)) { Set(name, false); Play(name); }
			else Set(name, true);
		}

		bool Pending => m_Clip != null && (m_Time < m_Clip.length || m_NextEvent < m_Clip.eventCount);

		static void Tick()
		{
			foreach (Animator a in running.ToArray())
			{
				if (a == null || !a.Pending) { running.Remove(a); continue; }
				if (!a.isActiveAndEnabled) continue;
				a.m_Time += Time.deltaTime * a.m_Speed;
				AnimationClip clip = a.m_Clip;
				while (a.m_Clip == clip && a.m_NextEvent < clip.eventCount && clip.EventAt(a.m_NextEvent).time <= a.m_Time && a.isActiveAndEnabled)
					a.Fire(clip.EventAt(a.m_NextEvent++));
			}
		}

		// The argument follows the receiving method's parameter type, as in the engine
		void Fire(AnimationEvent e)
		{
			object arg = e.stringParameter;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				MethodInfo m = null;
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						x => x.Name == e.functionName && x.GetParameters().Length == 1);
				if (m == null) continue;
				Type p = m.GetParameters()[0].ParameterType;
				arg = p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(AnimationEvent) ? e
					: p == typeof(string) ? e.stringParameter : (object)e.objectReferenceParameter;
				break;
			}
			Engine.SendMessageToBehaviours(gameObject, e.functionName, arg);
		}
	}
}
