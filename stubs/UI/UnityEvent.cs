// Stand-in for UnityEngine.Events (the engine is not here): UnityAction delegates and UnityEvent,
// which calls its persistent calls (target object + method name, as the inspector stores them; they
// are serialised, so Instantiate copies them onto the clone) and then its runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	class PersistentCall
	{
		public Object m_Target;
		public string m_MethodName;

		public void Invoke()
		{
			if (m_Target == null) return;
			foreach (MethodInfo m in m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name == m_MethodName && m.GetParameters().Length == 0)
				{
					m.Invoke(m_Target, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
			throw new MissingMethodException(m_Target.GetType().Name, m_MethodName);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] List<Delegate> m_Calls;

		List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

		protected void AddCall(Delegate call) { Calls.Add(call); }

		internal void AddPersistentCall(Delegate call)
		{
			Object target = call.Target as Object;
			if (target == null) throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object");
			if (m_PersistentCalls == null) m_PersistentCalls = new List<PersistentCall>();
			m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = call.Method.Name });
		}

		// Persistent calls first, then a snapshot of the runtime listeners.
		protected Delegate[] InvokePersistent()
		{
			if (m_PersistentCalls != null)
				foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke();
			return Calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }

		public void Invoke()
		{
			foreach (Delegate call in InvokePersistent()) ((UnityAction)call)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in InvokePersistent()) ((UnityAction<T0>)call)(arg0);
		}
	}
}

// Stand-in for UnityEditor.Events.UnityEventTools: how the editor (here, the player building its
// prefabs) wires a persistent call; the delegate's target must be a UnityEngine.Object.
namespace UnityEditor.Events
{
	using UnityEngine.Events;

	public static class UnityEventTools
	{
		public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) { unityEvent.AddPersistentCall(call); }
	}
}
