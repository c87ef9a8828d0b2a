// Stand-in for Unity's engine API: the player loop. Host API: Reset, RegisterScene, Frame, Pause, Quit
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public double time; public int frame; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal class Load { public string level; public bool additive; public AsyncOperation op; }
		internal static List<Load> loadQueue = new List<Load>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static partial void StepPhysics(float dt);
		static partial void StepMedia(float dt);
		static partial void ResetPhysics();
		static partial void ResetMedia();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			loadQueue.Clear();
			scenes.Clear();
			Resources.assets.Clear();
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Screen.SetResolution(960, 640, true);
			ResetPhysics();
			ResetMedia();
		}

		public static void Frame(float deltaTime = 0.02f)
		{
			Time.Advance(deltaTime);
			foreach (MonoBehaviour m in Running())
				if (!m.started) { m.started = true; Call(m, "Start"); }
			// This stub runs FixedUpdate once a frame with the frame's own delta. Unity runs it on
			// a fixed timestep, zero or more times a frame.
			Send("FixedUpdate");
			StepPhysics(Time.deltaTime);
			Send("Update");
			for (bool stepped = true; stepped; )
			{
				stepped = false;
				foreach (Coroutine c in routines.ToArray())
					if (c.Ready) { c.Step(); stepped = true; }
			}
			routines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
				if (i.frame < Time.frames && Time.Reached(i.time) && invokes.Remove(i)) Call(i.target, i.method);
			Send("LateUpdate");
			Send("OnGUI");
			StepMedia(Time.deltaTime);
			DestroyDue();
			foreach (Load l in loadQueue.ToArray())
			{
				loadQueue.Remove(l);
				if (!l.additive)
				{
					foreach (GameObject g in objects.ToArray())
						if (g.transform.parentT == null && !g.keep && !g.asset) DestroyNow(g);
					Application.loadedLevelName = l.level;
				}
				Action build;
				if (scenes.TryGetValue(l.level, out build)) build();
				Debug.Log("Loaded level " + l.level);
				if (l.op != null) l.op.isDone = true;
			}
			// Destroys asked for by the loaded scene's Awake are done before the next frame starts it.
			DestroyDue();
			Input.EndFrame();
		}

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, double> d in destroyQueue.ToArray())
				if (Time.Reached(d.Value) && destroyQueue.Remove(d)) DestroyNow(d.Key);
		}

		public static void Pause(bool pause) { foreach (MonoBehaviour m in Running()) Call(m, "OnApplicationPause", pause); }
		public static void Quit() { foreach (MonoBehaviour m in Running()) Call(m, "OnApplicationQuit"); }

		static IEnumerable<MonoBehaviour> Running() { return behaviours.ToArray().Where(m => !m.destroyed && m.on && m.go.Live); }

		static void Send(string message)
		{
			foreach (MonoBehaviour m in Running())
				if (m.started) Call(m, message);
		}

		internal static void Awaken(MonoBehaviour m)
		{
			m.awoken = true;
			Call(m, "Awake");
			if (m.on && !m.destroyed) Call(m, "OnEnable");
		}

		internal static void Wake(GameObject g)
		{
			if (!g.Live) return;
			foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToArray())
				if (!m.awoken) Awaken(m);
				else if (m.on) Call(m, "OnEnable");
		}

		static MethodInfo Find(Type type, string name)
		{
			MethodInfo mi;
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out mi)) return mi;
			for (Type t = type; t != null && mi == null; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = mi;
		}

		internal static object Invoke(MonoBehaviour m, string name, object arg)
		{
			MethodInfo mi = Find(m.GetType(), name);
			ParameterInfo[] ps = mi.GetParameters();
			if (ps.Length == 1 && arg is AnimationEvent) arg = ((AnimationEvent)arg).Parameter(ps[0].ParameterType);
			object[] args = ps.Length == 0 ? null : new object[] { arg == null && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : arg };
			try { return mi.Invoke(m, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}

		internal static bool Call(MonoBehaviour m, string name, object arg = null)
		{
			if (m.destroyed || Find(m.GetType(), name) == null) return false;
			try
			{
				IEnumerator routine = Invoke(m, name, arg) as IEnumerator;
				if (routine != null) m.StartCoroutine(routine);
			}
			catch (Exception e) { LogException(e); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").TrimStart().Split('\n')[0]);
		}

		internal static void StopRoutines(MonoBehaviour m, string name)
		{
			foreach (Coroutine c in routines)
				if (c.owner == (object)m && (name == null || c.name == name)) c.done = true;
		}

		/// <summary>
		/// Destroying a Transform on its own silently does nothing here; Unity logs an error
		/// instead.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.dying) return;
				g.dying = true;
				foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.go);
				foreach (Component c in g.comps.ToArray()) Kill(c);
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Transform) return;
			else if (o is Component)
			{
				Kill((Component)o);
				((Component)o).go.comps.Remove((Component)o);
			}
			o.destroyed = true;
		}

		static void Kill(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null)
			{
				if (m.awoken && m.on && m.go.Live) Call(m, "OnDisable");
				if (m.awoken) Call(m, "OnDestroy");
				behaviours.Remove(m);
				StopRoutines(m, null);
				invokes.RemoveAll(i => i.target == (object)m);
			}
			c.destroyed = true;
		}
	}
}
