// Stand-in for DOTween's Ease enum and its easing equations (the library is not here).
namespace DG.Tweening
{
	public enum Ease { Linear, InCubic, OutQuad }

	static class EaseManager
	{
		// Eased progress for linear progress t in [0, 1].
		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InCubic: return t * t * t;
				default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default
			}
		}
	}
}
