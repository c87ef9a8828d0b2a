// Stand-in for Unity's engine API: Object (base of every engine object: identity, destruction, cloning, lookup)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Objects compare as null once destroyed. Instantiate copies a whole hierarchy, then points
	/// fields that refer into it at the copies.
	/// </summary>
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component).go;
			while (g.transform.parentT != null) g = g.transform.parentT.go;
			g.keep = true;
		}

		internal Object CloneRaw()
		{
			// MemberwiseClone copies every field, private ones too, while Unity's Instantiate
			// copies only serialized fields.
			Object o = (Object)MemberwiseClone();
			o.id = ++lastId;
			o.destroyed = false;
			return o;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (root == null)
				return original.CloneRaw();
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> gos = new List<GameObject>();
			CollectHierarchy(root.transform, gos);
			List<Component> clones = new List<Component>();
			foreach (GameObject g in gos)
			{
				GameObject cg = new GameObject(g);
				map[g] = cg;
				foreach (Component c in g.comps)
				{
					Component cc = (Component)c.CloneRaw();
					map[c] = cc;
					cg.comps.Add(cc);
					clones.Add(cc);
					if (cc is Transform) cg.transform = (Transform)cc;
					if (cc is MonoBehaviour) { ((MonoBehaviour)cc).awoken = ((MonoBehaviour)cc).started = false; Engine.behaviours.Add((MonoBehaviour)cc); }
				}
			}
			foreach (Component cc in clones)
				for (Type t = cc.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
						if (!f.FieldType.IsValueType) f.SetValue(cc, Remap(f.GetValue(cc), map));
			GameObject croot = (GameObject)map[root];
			croot.name = root.name + "(Clone)";
			croot.transform.parentT = null;
			if (position.HasValue) { croot.transform.position = position.Value; croot.transform.rotation = rotation.Value; }
			foreach (GameObject g in gos)
				Engine.Wake((GameObject)map[g]);
			return (Object)map[original];
		}

		static void CollectHierarchy(Transform t, List<GameObject> list)
		{
			list.Add(t.go);
			foreach (Transform c in t.children) CollectHierarchy(c, list);
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList l = (System.Collections.IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (System.Collections.IList)v) l.Add(Remap(e, map));
				return l;
			}
			return v;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.objects)
				if (g.Live)
				{
					if (type.IsInstanceOfType(g)) found.Add(g);
					found.AddRange(g.comps.Where(c => type.IsInstanceOfType(c)));
				}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}
}
