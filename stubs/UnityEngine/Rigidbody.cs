// Stand-in for Unity's engine API: Rigidbody, moved by Physics.Step.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		internal Vector3 force;

		public void AddRelativeForce(Vector3 f) { force += transform.rotation * f; }
	}
}
