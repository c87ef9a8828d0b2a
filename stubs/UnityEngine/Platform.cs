// Stand-in for Unity's engine API: iOS movie player and settings, and the Android Java bridge (wrapping .NET objects).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// PlayMovie only logs and does not play. The model is always empty. AndroidJavaObject wraps a
	/// .NET object, not a Java one, and calls the first method matching the name and argument
	/// count.
	/// </summary>
	public enum iPhoneMovieControlMode { CancelOnTouch, CancelOnInput }

	public class iPhoneUtils
	{
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode) { Debug.Log("PlayMovie " + path); }
	}

	public class iPhoneSettings
	{
		public static string model { get { return ""; } }
	}

	public class AndroidJavaObject
	{
		const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		readonly object theTarget;

		public AndroidJavaObject(object target) { theTarget = target; }

		public T Call<T>(string methodName, params object[] args)
		{
			MethodInfo m = theTarget.GetType().GetMethods(ALL).First(mi => mi.Name == methodName && mi.GetParameters().Length == args.Length);
			return Wrap<T>(m.Invoke(theTarget, args));
		}

		public T Get<T>(string fieldName)
		{
			FieldInfo f = theTarget.GetType().GetField(fieldName, ALL);
			return Wrap<T>(f != null ? f.GetValue(theTarget) : theTarget.GetType().GetProperty(fieldName, ALL).GetValue(theTarget));
		}

		static T Wrap<T>(object result)
		{
			if (result != null && typeof(T) == typeof(AndroidJavaObject) && !(result is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(result);
			return result is T || result == null ? (T)result : (T)Convert.ChangeType(result, typeof(T));
		}
	}
}
