// Stand-in for Unity's engine API: colliders, each an axis-aligned box placed and scaled by its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		internal virtual Vector3 BoxCenter { get { return Vector3.zero; } }
		internal virtual Vector3 BoxSize { get { return Vector3.one; } }

		internal void GetBox(out Vector3 min, out Vector3 max)
		{
			Quaternion q = transform.rotation;
			Vector3 e = Vector3.Scale(BoxSize, transform.lossyScale) * 0.5f;
			Vector3 a = q * new Vector3(e.x, 0f, 0f), b = q * new Vector3(0f, e.y, 0f), c = q * new Vector3(0f, 0f, e.z);
			Vector3 ext = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y),
				Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
			Vector3 mid = transform.position + q * Vector3.Scale(BoxCenter, transform.lossyScale);
			min = mid - ext;
			max = mid + ext;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 BoxCenter { get { return center; } }
		internal override Vector3 BoxSize { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }

		internal override Vector3 BoxSize { get { return new Vector3(1f, 2f, 1f); } }

		// Moves in steps shorter than half the box, pushing out after each, so a long move stops at what it meets.
		public void Move(Vector3 motion)
		{
			isGrounded = false;
			List<Collider> solids = Physics.Solids(this, Physics.All());
			int n = 1 + (int)(motion.magnitude / 0.25f);
			for (int i = 0; i < n; i++)
			{
				transform.position += motion / n;
				foreach (Collider c in solids)
					if (Physics.PushOut(this, c, 0) == 2)
						isGrounded = true;
			}
		}
	}
}
