// Stand-in for DOTween's tweens (the library is not here): Tween, Tweener and Sequence. A tween waits
// out its delay, then starts (captures its start value, calls OnStart), moves its value along its
// easing with the scaled frame time, and at the end calls OnComplete once. It stops silently once
// its target (a UnityEngine.Object) is destroyed. DOTween advances the tweens that are not nested in
// a sequence once per frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	[Flags]
	public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }

	public abstract class Tween
	{
		public object target;
		public TweenCallback onComplete;
		internal TweenCallback onStart;

		internal Ease easeType = Ease.OutQuad;
		internal float delay;
		internal float duration;
		internal bool active = true;
		internal bool started;
		internal bool completed;
		internal Sequence sequenceParent;
		float delayElapsed;
		float elapsed;

		// Moves the tween dt seconds on (infinity jumps to its end); true once it is over.
		internal bool Advance(float dt)
		{
			if (!active) return true;
			UnityEngine.Object o = target as UnityEngine.Object;
			if (!ReferenceEquals(o, null) && o == null)
			{
				active = false;
				return true;
			}
			if (delayElapsed < delay)
			{
				delayElapsed += dt;
				if (delayElapsed < delay) return false;
				dt = delayElapsed - delay;
			}
			if (!started)
			{
				started = true;
				Startup();
				if (onStart != null) onStart();
			}
			elapsed = Math.Min(elapsed + dt, duration);
			if (active) Render(elapsed);
			if (active && elapsed >= duration)
			{
				active = false;
				completed = true;
				if (onComplete != null) onComplete();
			}
			return !active;
		}

		internal virtual void Startup() { }

		// Shows the state at `time` seconds after the start (delay excluded).
		internal abstract void Render(float time);
	}

	public abstract class Tweener : Tween
	{
		internal abstract void SetFrom();
	}

	// A tween of one value through a getter and a setter. `lerp` maps start, end and eased
	// progress to a value; `startup`, when given, picks the end value from the start one.
	sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		internal Func<T, T> startup;
		T startValue;
		T endValue;
		bool isFrom;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
			DOTween.Add(this);
		}

		internal override void Startup()
		{
			if (!isFrom) startValue = getter();
			if (startup != null) endValue = startup(startValue);
		}

		internal override void Render(float time)
		{
			setter(lerp(startValue, endValue, time >= duration ? 1f : EaseManager.Evaluate(easeType, time / duration)));
		}

		// The target jumps to the given value and tweens back to the one it had.
		internal override void SetFrom()
		{
			if (started) return;
			isFrom = true;
			startValue = endValue;
			endValue = getter();
			setter(startValue);
		}
	}

	// Runs its appended tweens and callbacks one after the other on its own timeline.
	public sealed class Sequence : Tween
	{
		class Item
		{
			public float start;
			public float length;
			public float consumed;
			public Tween tween;
			public TweenCallback callback;
			public bool done;
		}

		readonly List<Item> items = new List<Item>();

		internal Sequence()
		{
			easeType = Ease.Linear;
			DOTween.Add(this);
		}

		internal void Add(Tween tween, TweenCallback callback, float length)
		{
			if (tween != null)
			{
				if (tween.sequenceParent != null || !tween.active) return;
				tween.sequenceParent = this;
			}
			items.Add(new Item { start = duration, length = length, tween = tween, callback = callback });
			duration += length;
		}

		internal override void Render(float time)
		{
			for (int i = 0; i < items.Count; i++)
			{
				Item it = items[i];
				if (it.done || time < it.start) continue;
				if (it.callback != null)
				{
					it.done = true;
					it.callback();
				}
				else if (it.tween != null)
				{
					bool last = time >= it.start + it.length;
					float dt = last ? float.PositiveInfinity : time - it.start - it.consumed;
					it.consumed = Math.Min(time - it.start, it.length);
					if (it.tween.Advance(dt))
					{
						it.done = true;
						// A nested tween whose target is gone stops the whole sequence.
						if (!it.tween.completed) active = false;
					}
				}
				else it.done = true;
				if (!active) return;
			}
		}
	}
}
