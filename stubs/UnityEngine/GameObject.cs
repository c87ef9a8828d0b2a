// Stand-in for Unity's engine API: GameObject (Unity 3 semantics: `active` is each object's own flag)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each GameObject is kept in the engine's object list with its own components. It counts as
	/// live only while it is active, not destroyed and not an asset. Lookups, SendMessage and the
	/// Awake of newly added behaviours reach only live objects.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool isActive = true, keep, asset, dying;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(GameObject original)
		{
			name = original.name;
			tag = original.tag;
			layer = original.layer;
			isActive = original.isActive;
			Engine.objects.Add(this);
		}

		internal bool Live { get { return isActive && !destroyed && !asset; } }

		public bool active
		{
			get { return isActive; }
			set
			{
				if (isActive == value) return;
				isActive = value;
				if (value) Engine.Wake(this);
				else if (!asset)
					foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>().ToArray())
					{
						Engine.StopRoutines(m, null);
						if (m.awoken && m.on) Engine.Call(m, "OnDisable");
					}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform c in transform.children.ToArray()) c.go.SetActiveRecursively(state);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type)
		{
			return comps.FirstOrDefault(c => { for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return true; return false; });
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(list);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list) where T : Component
		{
			if (!isActive) return;
			list.AddRange(comps.OfType<T>());
			foreach (Transform c in transform.children) c.go.CollectInChildren(list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null)
			{
				Engine.behaviours.Add(m);
				if (Live) Engine.Awaken(m);
			}
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (Live)
				foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>().ToArray())
					received |= Engine.Call(m, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.Live && g.name == name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.Live && g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.Live && g.tag == tag).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}
}
