// Stand-in for UnityEngine.AudioSource (the engine is not here): no sound; it keeps what would be heard.
// Play starts `clip`, which plays for its length in scaled time, or until Stop when it
// loops; PlayOneShot plays a clip over it without changing isPlaying. lastPlayed records the last clip
// started by either, for a host or a test to observe.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] bool m_Loop;
		[SerializeField] float m_Volume = 1f;
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_StartTime;

		public AudioClip clip { get => m_Clip; set => m_Clip = value; }
		public bool loop { get => m_Loop; set => m_Loop = value; }
		public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
		[field: NonSerialized] public AudioClip lastPlayed { get; private set; }

		public bool isPlaying => m_Playing && m_Clip != null && isActiveAndEnabled && (m_Loop || Time.time - m_StartTime < m_Clip.length);

		public void Play()
		{
			if (m_Clip == null || !isActiveAndEnabled) return;
			m_Playing = true;
			m_StartTime = Time.time;
			lastPlayed = m_Clip;
		}

		public void Stop() { m_Playing = false; }

		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !isActiveAndEnabled) return;
			lastPlayed = clip;
		}
	}
}
