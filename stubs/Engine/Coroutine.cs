// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds and WaitForEndOfFrame (the
// engine is not here), and the part of the player loop that resumes coroutines: a coroutine runs at
// once up to its first yield; `null` resumes it next frame after Update, WaitForSeconds once that
// much scaled time has passed, WaitForEndOfFrame after LateUpdate; a yielded IEnumerator runs
// nested, a yielded Coroutine is waited for. Deactivating or destroying the owner stops them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal int waitFrame;
		internal float waitUntil;
		internal Coroutine waitFor;

		internal Coroutine() { }
	}

	public static partial class Engine
	{
		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			owner.coroutines++;
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && (routine == null || c.routine == routine)) Finish(c);
		}

		static void Finish(Coroutine c)
		{
			if (c.done) return;
			c.done = true;
			c.owner.coroutines--;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = coroutines[i];
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.m_GameObject.IsLive) { Finish(c); continue; }
				if (c.endOfFrame != endOfFrame) continue;
				if (!endOfFrame && (Time.frameCount <= c.waitFrame || Time.time < c.waitUntil || c.waitFor != null && !c.waitFor.done)) continue;
				c.endOfFrame = false;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Runs c up to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e, c.owner);
					Finish(c);
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) Finish(c);
					continue;
				}
				object y = top.Current;
				c.waitFrame = Time.frameCount;
				c.waitUntil = 0f;
				c.waitFor = null;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) c.endOfFrame = true;
				else if (y is Coroutine other)
				{
					if (other.done) continue;
					c.waitFor = other;
				}
				return;
			}
		}
	}
}
