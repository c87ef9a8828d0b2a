// Stand-in for Unity's engine API: PlayerPrefs, kept in a file in Application.persistentDataPath
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Prefs are kept as tab-separated lines in a file, reloaded when persistentDataPath changes.
	/// The file is rewritten on every Set, unlike Unity, which writes on Save or quit.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				string file = FilePath;
				if (file == loadedFrom) return prefs;
				loadedFrom = file;
				prefs = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
						prefs[p[0]] = p[1] == "i" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture) : float.Parse(p[2], CultureInfo.InvariantCulture);
				return prefs;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "f") + "\t" + ((System.IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture)));
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
	}
}
