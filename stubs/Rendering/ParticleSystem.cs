// Stand-in for UnityEngine.ParticleSystem (the engine is not here): no particles; it keeps whether the system
// plays: from its creation when it plays on awake, from Play, until Stop or, unless it loops, its duration
// has passed in scaled time. Play/Stop act on the child systems too unless told otherwise.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] float m_Duration = 5f;
		[SerializeField] bool m_Loop = true, m_PlayOnAwake = true;
		[System.NonSerialized] bool m_Controlled, m_Playing;
		[System.NonSerialized] float m_StartTime = Time.time;

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public float duration { get => ps.m_Duration; set => ps.m_Duration = value; }
			public bool loop { get => ps.m_Loop; set => ps.m_Loop = value; }
		}
		public MainModule main => new MainModule(this);

		public bool isPlaying => (m_Controlled ? m_Playing : m_PlayOnAwake) && (m_Loop || Time.time - m_StartTime < m_Duration);

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren)) { p.m_Controlled = p.m_Playing = true; p.m_StartTime = Time.time; }
		}
		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren)) { p.m_Controlled = true; p.m_Playing = false; }
		}

		ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
	}
}
