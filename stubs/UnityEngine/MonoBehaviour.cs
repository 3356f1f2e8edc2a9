// Plain stand-in for the Unity engine: MonoBehaviour, coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of the game's scripts; the engine calls their message methods by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableCalled, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.root == routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
	}

	public class YieldInstruction { }

	/// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeTime;
		internal int stepFrame;
		internal bool done;
		internal List<Coroutine> waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until = -1;
		public float waitTime;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get {
				if (until < 0)
					until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < until)
					return true;
				until = -1;
				return false;
			}
		}
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	/// <summary>Steps coroutines: at once when started, then in the frame's phases as their waits allow.</summary>
	internal static class Coroutines
	{
		internal static List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in running.ToArray())
				if (c != null && c.owner == (object)owner && which(c)) {
					c.done = true;
					running.Remove(c);
				}
		}

		/// <summary>Runs the coroutine until its next yield.</summary>
		internal static void Step(Coroutine c)
		{
			c.waitFor = null;
			c.stepFrame = Time.frameCount;
			while (!c.done) {
				if (c.stack.Count == 0) {
					Finish(c);
					return;
				}
				IEnumerator top = c.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (!moved) {
					c.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) {
					c.stack.Push(nested);
					continue;
				}
				c.waitFor = y;
				if (y is WaitForSeconds w)
					c.resumeTime = Time.time + w.seconds;
				if (y is Coroutine other && !other.done)
					other.waiters.Add(c);
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.done && w.waitFor == c && Alive(w))
					Step(w);
		}

		static bool Alive(Coroutine c)
		{
			return c.owner && c.owner.gameObject.activeInHierarchy;
		}

		/// <summary>Resumes every coroutine of the phase whose wait is over.</summary>
		internal static void Run(Type phase)
		{
			foreach (Coroutine c in running.ToArray()) {
				if (c.done)
					continue;
				if (!Alive(c)) {
					c.done = true;
					running.Remove(c);
					continue;
				}
				object w = c.waitFor;
				bool later = Time.frameCount > c.stepFrame;
				bool ready;
				if (phase == typeof(WaitForEndOfFrame))
					ready = w is WaitForEndOfFrame;
				else if (w is WaitForEndOfFrame)
					ready = false;
				else if (w is WaitForSeconds)
					ready = later && Time.time >= c.resumeTime;
				else if (w is CustomYieldInstruction cy)
					ready = later && !cy.keepWaiting;
				else if (w is Coroutine other)
					ready = other.done;
				else if (w is AsyncOperation op)
					ready = op.isDone;
				else
					ready = later;
				if (ready)
					Step(c);
			}
		}
	}
}
