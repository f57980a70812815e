// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (the library is not here):
// the chained settings, callbacks and sequence building, and Kill/Play.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }

		public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static T From<T>(this T t) where T : Tweener { t.SetFrom(); return t; }

		public static Sequence Append(this Sequence s, Tween t) { s.Add(t, null, t.delay + t.duration); return s; }

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(null, callback, 0f); return s; }
	}

	public static class TweenExtensions
	{
		// Stops the tween; with complete it first jumps to its end and calls OnComplete. Tweens
		// nested in a sequence are driven by it and cannot be killed on their own.
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active || t.sequenceParent != null) return;
			if (complete) t.Advance(float.PositiveInfinity);
			t.active = false;
		}

		// Tweens play by themselves from their creation; there is no pause to resume from.
		public static T Play<T>(this T t) where T : Tween { return t; }
	}
}
