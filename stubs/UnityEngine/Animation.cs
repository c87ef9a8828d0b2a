// Stand-in for Unity's engine API: Animation, AnimationState, AnimationClip, AnimationEvent, WrapMode (clip time and events, no skinning).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity also defines Once, Clamp and PingPong, and Default there follows the clip's own mode.
	/// Here any mode but Loop and ClampForever stops and rewinds at the clip's end.
	/// </summary>
	public enum WrapMode { Default = 0, Loop = 2, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public float floatParameter;
		public int intParameter;
		public string stringParameter;
		public Object objectReferenceParameter;

		// The parameter whose type the receiving method takes.
		internal object Parameter(System.Type t)
		{
			// Unity passes the event itself to a receiver that takes an AnimationEvent; this stub
			// passes objectReferenceParameter instead.
			return t == typeof(float) ? floatParameter : t == typeof(int) ? intParameter : t == typeof(string) ? stringParameter : (object)objectReferenceParameter;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float time;
		internal bool bPlaying, bFromStart;
		public float length { get { return clip.length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }

		internal void Step(Animation anim, float dt)
		{
			float len = length, t0 = time, t1 = time + speed * dt;
			bool bFrom = bFromStart;
			bFromStart = false;
			if (anim.wrapMode == WrapMode.Loop && len > 0f)
			{
				for (; t1 >= len && bPlaying; t0 = 0f, t1 -= len, bFrom = true) Fire(anim, t0, len, bFrom);
				for (; t1 < 0f && bPlaying; t0 = len, t1 += len, bFrom = true) Fire(anim, t0, 0f, bFrom);
				if (bPlaying) { Fire(anim, t0, t1, bFrom); time = t1; }
				return;
			}
			float tEnd = speed >= 0f ? len : 0f;
			if (speed >= 0f ? t1 < len : t1 > 0f) { Fire(anim, t0, t1, bFrom); if (bPlaying) time = t1; return; }
			if (t0 != tEnd || bFrom) Fire(anim, t0, tEnd, bFrom);
			if (!bPlaying) return;
			time = tEnd;
			if (anim.wrapMode != WrapMode.ClampForever) { bPlaying = false; time = 0f; }
		}

		// Sends each event passed going from a to b (a itself only when the play starts there).
		void Fire(Animation anim, float a, float b, bool bFromA)
		{
			foreach (AnimationEvent e in clip.events)
				if ((e.time == a ? bFromA : a <= b ? e.time > a : e.time < a) && (a <= b ? e.time <= b : e.time >= b))
					anim.gameObject.SendMessage(e.functionName, e);
		}
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		List<AnimationState> theStates = new List<AnimationState>();
		int nStatesOf;

		// A clone made by Instantiate shares the list with its original: it gets its own copies on first use.
		List<AnimationState> States
		{
			get
			{
				if (nStatesOf != GetInstanceID())
				{
					theStates = theStates.ConvertAll(s => new AnimationState { clip = s.clip, name = s.name, speed = s.speed });
					nStatesOf = GetInstanceID();
				}
				return theStates;
			}
		}

		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			States.RemoveAll(s => s.name == newName);
			theStates.Add(new AnimationState { clip = clip, name = newName });
		}

		public bool Play(string name)
		{
			AnimationState st = this[name];
			if (st == null) return false;
			foreach (AnimationState s in theStates)
				if (s != st && s.bPlaying) { s.bPlaying = false; s.time = 0f; }
			if (!st.bPlaying) st.bPlaying = st.bFromStart = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States) { s.bPlaying = false; s.time = 0f; }
		}

		public bool IsPlaying(string name)
		{
			AnimationState st = this[name];
			return st != null && st.bPlaying;
		}

		internal void Step(float dt)
		{
			foreach (AnimationState s in States.FindAll(s => s.bPlaying)) if (s.bPlaying) s.Step(this, dt);
		}
	}
}
