// Stand-in for Unity's engine API: Component and Behaviour (parts attached to a GameObject)
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		internal void CheckAlive()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		public GameObject gameObject { get { CheckAlive(); return go; } }
		public Transform transform { get { CheckAlive(); return go.transform; } }
		/// <summary>
		/// Unlike gameObject and transform, the name, tag and shortcut properties skip CheckAlive.
		/// They keep working on a destroyed component, where Unity throws
		/// MissingReferenceException.
		/// </summary>
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
		public Camera camera { get { return go.camera; } }
		public Light light { get { return go.light; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get { CheckAlive(); return on; }
			set
			{
				if (on == value) return;
				on = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null && m.awoken && go.Live) Engine.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
