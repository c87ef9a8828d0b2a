// Stand-in for Unity's engine API: Debug (one line per message on standard output)
namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message) { System.Console.WriteLine(prefix + (message == null ? "Null" : message.ToString().Replace('\n', ' '))); }

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}
}
