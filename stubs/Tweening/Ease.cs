// Stand-in for DOTween's Ease enum and its easing equations (the library is not here).
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Unset, Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	static class EaseManager
	{
		const float Overshoot = 1.70158f;

		// Eased progress for linear progress t in [0, 1].
		internal static float Evaluate(Ease ease, float t)
		{
			const float HalfPi = (float)(Math.PI / 2);
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
				case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
				case Ease.InOutSine: return 0.5f * (1f - (float)Math.Cos(t * Math.PI));
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
				case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack: return 1f - Evaluate(Ease.InBack, 1f - t);
				case Ease.InOutBack:
				{
					const float s = Overshoot * 1.525f;
					float u = 2f * t;
					if (u < 1f) return 0.5f * u * u * ((s + 1f) * u - s);
					u -= 2f;
					return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
				}
				case Ease.InBounce: return 1f - Bounce(1f - t);
				case Ease.OutBounce: return Bounce(t);
				case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
				default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default
			}
		}

		static float Bounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
