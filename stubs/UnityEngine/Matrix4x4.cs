// Stand-in for Unity's engine API: Matrix4x4 (column-major 4x4 transform matrix).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// The indexer maps (row, col) to the field at row + col * 4.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		/// <summary>
		/// Indices are not range-checked here, unlike Unity, which throws IndexOutOfRangeException.
		/// </summary>
		static ref float At(ref Matrix4x4 m, int row, int col) { return ref Unsafe.Add(ref m.m00, row + col * 4); }

		public float this[int row, int col]
		{
			get { return At(ref this, row, col); }
			set { At(ref this, row, col) = value; }
		}

		public static Matrix4x4 identity { get { Matrix4x4 m = new Matrix4x4(); m.m00 = m.m11 = m.m22 = m.m33 = 1f; return m; } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = identity;
			Vector3[] cols = { q * new Vector3(s.x, 0f, 0f), q * new Vector3(0f, s.y, 0f), q * new Vector3(0f, 0f, s.z), pos };
			for (int c = 0; c < 4; c++)
				for (int r = 0; r < 3; r++)
					m[r, c] = cols[c][r];
			return m;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					for (int k = 0; k < 4; k++)
						m[r, c] += a[r, k] * b[k, c];
			return m;
		}

		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			Vector3 o = new Vector3();
			for (int r = 0; r < 3; r++)
				o[r] = this[r, 0] * v.x + this[r, 1] * v.y + this[r, 2] * v.z + this[r, 3];
			return o;
		}
	}
}
