// Stand-in for UnityEngine.Time (the engine is not here): advanced by Engine.Step; timeScale scales
// deltaTime and time, the unscaled values follow the host's frame step.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;

		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float time { get; private set; }

		public static float unscaledTime { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set
			{
				if (value < 0f) Debug.LogError("Time.timeScale is out of range. The value must be 0 or more.");
				else s_TimeScale = value;
			}
		}

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * s_TimeScale;
			unscaledTime += dt;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			s_TimeScale = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			frameCount = 0;
		}
	}
}
