// Stand-in for Unity's engine API: immediate-mode GUI and Gizmos. Nothing is drawn; the host clicks buttons by their text.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		public static bool enabled = true;
		internal static readonly List<string> theClicks = new List<string>();

		// Host: in the next OnGUI, GUI.Button with this text returns true once.
		public static void Click(string text) { theClicks.Add(text); }

		public static bool Button(Rect position, string text) { return enabled && theClicks.Remove(text); }
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
