// Stand-in for DOTween's static entry point (the library is not here): DOTween.To, DOTween.Sequence
// and KillAll. The tweens that are not nested in a sequence advance once per frame through an
// Engine frame hook by the scaled Time.deltaTime; they keep the engine busy while active, and an
// Engine.Reset kills them all.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Engine.AddFrameHook(Update);
			Engine.AddBusyProbe(() => tweens.Exists(t => t.active && t.sequenceParent == null));
			Engine.AddResetHook(() => KillAll());
		}

		internal static void Add(Tween t) { tweens.Add(t); }

		static void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in tweens.ToArray())
				if (t.sequenceParent == null) t.Advance(dt);
			tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
		}

		internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

		internal static Color Lerp(Color a, Color b, float t)
		{
			return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new TweenerCore<float>(getter, setter, endValue, duration, Lerp);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new TweenerCore<Color>(getter, setter, endValue, duration, Lerp);
		}

		public static Sequence Sequence() { return new Sequence(); }

		// Kills every running tween (completing them first if asked); returns how many.
		public static int KillAll(bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.sequenceParent != null) continue;
				t.Kill(complete);
				n++;
			}
			tweens.Clear();
			return n;
		}
	}
}
