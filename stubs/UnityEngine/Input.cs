// Stand-in for Unity's engine API: Input, Touch, TouchPhase, KeyCode. The host sets the state with the Set* methods; the first touch also moves mousePosition, as a device does
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Held keys, mouse buttons and named buttons share one set, and Down and Up compare it with
	/// the copy that EndFrame takes.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum KeyCode { A = 97, D = 100, E = 101, P = 112, Q = 113, S = 115, U = 117, W = 119, Z = 122 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	public static class Input
	{
		static Touch[] touchList = new Touch[0];
		static HashSet<object> held = new HashSet<object>(), heldLastFrame = new HashSet<object>();

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetKeyDown(KeyCode key) { return Down(key); }
		public static bool GetKeyUp(KeyCode key) { return Up(key); }
		public static bool GetMouseButtonDown(int button) { return Down(button); }
		/// <summary>
		/// Any name set with SetButton works here, while Unity throws for a name its Input Manager
		/// lacks.
		/// </summary>
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return Down(name); }

		static bool Down(object k) { return held.Contains(k) && !heldLastFrame.Contains(k); }
		static bool Up(object k) { return !held.Contains(k) && heldLastFrame.Contains(k); }
		static void Set(object k, bool down) { if (down) held.Add(k); else held.Remove(k); }

		public static void SetTouches(params Touch[] touches) { touchList = (Touch[])touches.Clone(); if (touches.Length > 0) mousePosition = touches[0].position; }
		public static void SetKey(KeyCode key, bool down) { Set(key, down); }
		public static void SetMouseButton(int button, bool down) { Set(button, down); }
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetButton(string name, bool down) { Set(name, down); }

		internal static void EndFrame() { heldLastFrame = new HashSet<object>(held); }

		internal static void Reset()
		{
			touchList = new Touch[0];
			held.Clear();
			heldLastFrame.Clear();
			mousePosition = new Vector3(0, 0, 0);
		}
	}
}
