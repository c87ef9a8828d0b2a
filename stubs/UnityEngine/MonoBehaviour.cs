// Stand-in for Unity's engine API: MonoBehaviour (scripts), coroutines, Invoke and the yield instructions
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Coroutines run as a stack of enumerators. Step advances the top one until it yields a wait
	/// and records in ready when it may resume. An exception ends the coroutine and is logged.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// As in Unity, only a coroutine started by name can be stopped by name.
		public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartRoutine((IEnumerator)Engine.Invoke(this, methodName, value), methodName);
		}

		Coroutine StartRoutine(IEnumerator routine, string routineName)
		{
			Coroutine c = new Coroutine(this, routineName, routine);
			Engine.routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, time = Time.now + time, frame = Time.frames });
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal bool done;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		Func<bool> ready;
		int frame;

		internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			this.owner = owner;
			this.name = name;
			stack.Push(routine);
		}

		internal bool Ready { get { return !done && Time.frames > frame && (ready == null || ready()); } }

		internal void Step()
		{
			try
			{
				while (!done)
				{
					IEnumerator top = stack.Peek();
					if (!top.MoveNext())
					{
						stack.Pop();
						done = stack.Count == 0;
						continue;
					}
					object y = top.Current;
					if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
					frame = Time.frames;
					ready = null;
					if (y is WaitForSeconds) { double t = Time.now + ((WaitForSeconds)y).seconds; ready = () => Time.Reached(t); }
					else if (y is AsyncOperation) ready = () => ((AsyncOperation)y).isDone;
					else if (y is WWW) ready = () => ((WWW)y).isDone;
					else if (y is Coroutine) ready = () => ((Coroutine)y).done;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Engine.LogException(e);
			}
		}
	}
}
