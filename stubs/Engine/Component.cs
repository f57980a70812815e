// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (the engine is not here): a
// component belongs to one GameObject and forwards the GetComponent family to it; Behaviour adds
// `enabled`; MonoBehaviour gets the engine's messages (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy, OnApplicationQuit, and sent ones such as OnTriggerEnter) from Engine.cs,
// and runs coroutines (Coroutine.cs).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return m_GameObject.transform; } }

		/// <summary>
		/// Any string is stored here without a check, unlike Unity, which throws when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		/// <summary>
		/// A plain string comparison in this stub; Unity reports an error when the tag is not
		/// defined.
		/// </summary>
		public bool CompareTag(string tag) { return m_GameObject.tag == tag; }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }

		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(false); }

		public T GetComponentInParent<T>(bool includeInactive) { return m_GameObject.GetComponentInParent<T>(includeInactive); }

		public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour b) Engine.UpdateState(b);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// lifecycle state kept by Engine.cs
		internal bool awoken, started, onEnabled;
		internal Engine.Messages messages;
		internal Action update, lateUpdate;
		internal int coroutines;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!m_GameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}
}
