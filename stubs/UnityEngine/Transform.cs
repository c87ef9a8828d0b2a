// Stand-in for Unity's engine API: Transform (hierarchy, position, rotation and scale)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		protected Transform() { }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				ls = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Norm(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position
		{
			get { return parentT != null ? parentT.TransformPoint(lp) : lp; }
			set { lp = parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentT != null ? parentT.rotation * lr : lr; }
			set { lr = parentT != null ? Quaternion.Inverse(parentT.rotation) * Norm(value) : Norm(value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get { return parentT != null ? Vector3.Scale(parentT.lossyScale, ls) : ls; }
		}

		/// <summary>
		/// Internal here, so game code cannot call it as it can Unity's public TransformPoint.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 v)
		{
			Vector3 w = lr * Vector3.Scale(v, ls) + lp;
			return parentT != null ? parentT.TransformPoint(w) : w;
		}

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = Quaternion.Inverse(lr) * ((parentT != null ? parentT.InverseTransformPoint(v) : v) - lp);
			return new Vector3(l.x / ls.x, l.y / ls.y, l.z / ls.z);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 v) { position = position + TransformDirection(v); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 axis, float angle) { localRotation = lr * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0 || d.y != 0 || d.z != 0) rotation = Quaternion.LookRotation(d);
		}

		public Matrix4x4 localToWorldMatrix
		{
			get { return parentT != null ? parentT.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls) : Matrix4x4.TRS(lp, lr, ls); }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Matches only the name of a direct child, where Unity's lookup also takes slash-separated
		/// paths to deeper children.
		/// </summary>
		public Transform FindChild(string name) { return children.Find(c => c.go.name == name); }

		static Quaternion Norm(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}
}
