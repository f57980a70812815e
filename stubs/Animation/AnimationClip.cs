// Stand-in for UnityEngine.AnimationClip and AnimationEvent (the engine is not here): a clip has no curves,
// only a name, a length in seconds and the events it fires. The host sets length and events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
		public int intParameter;
		public float floatParameter;
		public Object objectReferenceParameter;

		public AnimationEvent() { }
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip() { }

		// Seconds (set by the host: the engine's clips take it from their curves)
		public float length { get; set; }

		// Kept in time order
		public AnimationEvent[] events
		{
			get => m_Events.ToArray();
			set { m_Events.Clear(); if (value != null) foreach (AnimationEvent e in value) AddEvent(e); }
		}

		internal int eventCount => m_Events.Count;
		internal AnimationEvent EventAt(int i) => m_Events[i];

		public void AddEvent(AnimationEvent evt)
		{
			int i = m_Events.FindLastIndex(e => e.time <= evt.time) + 1;
			m_Events.Insert(i, evt);
		}
	}
}
