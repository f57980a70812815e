// Stand-in for DOTween's shortcut extensions (ShortcutExtensions and the UI module; the library is
// not here): DO* tweens on Transform, Camera, Image and Text, each targeting that object so it
// stops when the object is destroyed. Punch and shake run through a list of offsets that fade out
// and end back on the start value.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static System.Random random = new System.Random(0);

		static ShortcutExtensions() { Engine.AddResetHook(() => random = new System.Random(0)); }

		static Tweener Targeted(Tweener t, object target) { t.target = target; return t; }

		static float Snap(float v, bool snapping) { return snapping ? Mathf.Round(v) : v; }

		static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Targeted(DOTween.To(() => target.position, x => target.position = Snap(x, snapping), endValue, duration), target);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Targeted(DOTween.To(() => target.position.y, y => { Vector3 p = target.position; p.y = Snap(y, snapping); target.position = p; }, endValue, duration), target);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Targeted(DOTween.To(() => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue, duration), target);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Targeted(DOTween.To(() => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, endValue, duration), target);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Targeted(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		// Turns the target to face `towards` (seen from where it is when the tween starts); a
		// constrained axis is ignored in the direction, so AxisConstraint.Y turns it about Y only.
		public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
		{
			TweenerCore<Quaternion> t = new TweenerCore<Quaternion>(() => target.rotation, x => target.rotation = x, target.rotation, duration, Quaternion.SlerpUnclamped);
			t.startup = start =>
			{
				Vector3 dir = towards - target.position;
				if ((axisConstraint & AxisConstraint.X) != 0) dir.x = 0f;
				if ((axisConstraint & AxisConstraint.Y) != 0) dir.y = 0f;
				if ((axisConstraint & AxisConstraint.Z) != 0) dir.z = 0f;
				return dir == Vector3.zero ? start : Quaternion.LookRotation(dir, up ?? Vector3.up);
			};
			return Targeted(t, target);
		}

		// The scale swings toward the punch and back past the start, losing amplitude each time
		// (elasticity scales the swings back), vibrato times a second.
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			int n = Math.Max(2, (int)(vibrato * duration));
			Vector3[] offsets = new Vector3[n];
			for (int i = 0; i < n - 1; i++) offsets[i] = punch * ((1f - (float)i / n) * (i % 2 == 0 ? 1f : -Mathf.Clamp01(elasticity)));
			return Targeted(Along(() => target.localScale, x => target.localScale = x, offsets, duration), target);
		}

		// Shakes the camera's local position in its X/Y plane: vibrato jolts a second of `strength`
		// (fading out if asked), each turning about 180 degrees (plus or minus randomness) from the
		// last, ending back where it was.
		public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			int n = Math.Max(2, (int)(vibrato * duration));
			Vector3[] offsets = new Vector3[n];
			double angle = random.NextDouble() * 360.0;
			for (int i = 0; i < n - 1; i++)
			{
				if (i > 0) angle += 180.0 + (random.NextDouble() * 2.0 - 1.0) * randomness;
				float s = strength * (fadeOut ? 1f - (float)i / n : 1f);
				double rad = angle * Math.PI / 180.0;
				offsets[i] = new Vector3((float)Math.Cos(rad) * s, (float)Math.Sin(rad) * s, 0f);
			}
			Transform tr = target.transform;
			return Targeted(Along(() => tr.localPosition, x => tr.localPosition = x, offsets, duration), target);
		}

		// Moves from the start value through start + each offset in equal steps (the last offset
		// is zero: it ends on the start value).
		static Tweener Along(Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3[] offsets, float duration)
		{
			int n = offsets.Length;
			return new TweenerCore<Vector3>(getter, setter, Vector3.zero, duration, (start, end, p) =>
			{
				float f = Mathf.Clamp01(p) * n;
				int i = Math.Min((int)f, n - 1);
				Vector3 from = i == 0 ? Vector3.zero : offsets[i - 1];
				return start + Vector3.LerpUnclamped(from, offsets[i], f - i);
			});
		}
	}

	// Stand-in for DOTween's UI module shortcuts.
	public static class DOTweenModuleUI
	{
		static Tweener Fade(Graphic target, float endValue, float duration)
		{
			Tweener t = DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
			t.target = target;
			return t;
		}

		public static Tweener DOFade(this Image target, float endValue, float duration) { return Fade(target, endValue, duration); }

		public static Tweener DOFade(this Text target, float endValue, float duration) { return Fade(target, endValue, duration); }
	}
}
