// Stand-in for Unity's engine API: Resources (assets the host registers by path)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
			GameObject g = asset as GameObject;
			if (g != null) MarkAsset(g.transform);
		}

		static void MarkAsset(Transform t)
		{
			t.go.asset = true;
			foreach (Component c in t.go.comps) if (c is MonoBehaviour) Engine.StopRoutines((MonoBehaviour)c, null);
			foreach (Transform c in t.children) MarkAsset(c);
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object o;
			return assets.TryGetValue(path, out o) && type.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>
		/// Gives an operation already done and frees nothing, where Unity unloads unreferenced
		/// assets in the background.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
