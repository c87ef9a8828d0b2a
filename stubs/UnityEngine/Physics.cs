// Stand-in for Unity's engine API: Physics with axis-aligned boxes (raycasts, push-out, collision and trigger messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every enabled collider is treated as an axis-aligned box. Step moves non-kinematic
	/// rigidbodies and pushes them out of solid boxes. It then sends Enter, Stay and Exit messages
	/// by comparing this step's contact and trigger pairs with the last step's.
	/// </summary>
	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public class Collision
	{
		internal Collider other;

		public GameObject gameObject { get { return other.gameObject; } }
		public Collider collider { get { return other; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector3 min, max;
				c.GetBox(out min, out max);
				float t0 = 0f, t1 = float.PositiveInfinity;
				for (int i = 0; i < 3 && t0 <= t1; i++)
				{
					if (d[i] == 0f)
					{
						if (origin[i] < min[i] || origin[i] > max[i])
							t0 = float.PositiveInfinity;
						continue;
					}
					float a = (min[i] - origin[i]) / d[i], b = (max[i] - origin[i]) / d[i];
					t0 = Math.Max(t0, Math.Min(a, b));
					t1 = Math.Min(t1, Math.Max(a, b));
				}
				if (t0 <= t1 && t0 > 0f && t0 <= best)
				{
					best = t0;
					hit.point = origin + d * t0;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}

		internal static List<Collider> All()
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled)
					l.Add(c);
			return l;
		}

		static bool Under(Component c, Transform root)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t == root)
					return true;
			return false;
		}

		static bool Apart(Collider a, Collider b)
		{
			return a != b && !Under(a, b.transform) && !Under(b, a.transform) && !ignored.Contains((a, b)) && !ignored.Contains((b, a));
		}

		static bool Has(HashSet<(Collider, Collider)> s, Collider a, Collider b) { return s.Contains((a, b)) || s.Contains((b, a)); }

		internal static List<Collider> Solids(Collider mover, List<Collider> all)
		{
			return all.FindAll(c => !c.isTrigger && Apart(mover, c));
		}

		// Moves a out of b along the axis of least penetration (skipping axes frozen in the mask);
		// returns 0 when they don't overlap, else +-(axis + 1) for the direction a was pushed.
		internal static int PushOut(Collider a, Collider b, int frozen)
		{
			Vector3 amin, amax, bmin, bmax;
			a.GetBox(out amin, out amax);
			b.GetBox(out bmin, out bmax);
			int axis = -1;
			float depth = float.MaxValue, dir = 0f;
			for (int i = 0; i < 3; i++)
			{
				float lo = amax[i] - bmin[i], hi = bmax[i] - amin[i];
				if (lo <= 0f || hi <= 0f)
					return 0;
				if ((frozen & (2 << i)) == 0 && Math.Min(lo, hi) < depth)
				{
					depth = Math.Min(lo, hi);
					axis = i;
					dir = lo < hi ? -1f : 1f;
				}
			}
			if (axis < 0)
				return 4;
			Vector3 p = a.transform.position;
			p[axis] += dir * depth;
			a.transform.position = p;
			return (axis + 1) * (int)dir;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.GetBox(out amin, out amax);
			b.GetBox(out bmin, out bmax);
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		static void Send(Collider to, string message, object arg)
		{
			if (to)
				to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static void SendPair(HashSet<(Collider, Collider)> now, HashSet<(Collider, Collider)> before, string kind, bool collision)
		{
			foreach ((Collider a, Collider b) in now)
			{
				// OnTriggerStay is never sent here, unlike Unity, which sends it each physics step
				// while a trigger overlaps.
				string m = Has(before, a, b) ? (collision ? "Stay" : null) : "Enter";
				if (m != null)
				{
					Send(a, kind + m, collision ? new Collision { other = b } : b);
					Send(b, kind + m, collision ? new Collision { other = a } : a);
				}
			}
			foreach ((Collider a, Collider b) in before)
				if (a && b && !Has(now, a, b))
				{
					Send(a, kind + "Exit", collision ? new Collision { other = b } : b);
					Send(b, kind + "Exit", collision ? new Collision { other = a } : a);
				}
		}

		internal static void Step(float dt)
		{
			HashSet<(Collider, Collider)> nowContacts = new HashSet<(Collider, Collider)>(), nowTouching = new HashSet<(Collider, Collider)>();
			List<Collider> all = All();
			foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				if (rb.isKinematic)
					continue;
				int frozen = (int)rb.constraints;
				Vector3 v = rb.velocity + rb.force * dt;
				rb.force = Vector3.zero;
				if (rb.useGravity)
					v += gravity * dt;
				for (int i = 0; i < 3; i++)
					if ((frozen & (2 << i)) != 0)
						v[i] = 0f;
				// Only position moves, since this stub does not simulate rotation as Unity's
				// rigidbodies do.
				rb.transform.position += v * dt;
				Collider own = rb.collider;
				if (own && own.enabled && !own.isTrigger)
					foreach (Collider c in Solids(own, all))
					{
						int n = PushOut(own, c, frozen);
						if (n == 0)
							continue;
						if (n != 4)
							v[Math.Abs(n) - 1] = 0f;
						if (!Has(nowContacts, own, c))
							nowContacts.Add((own, c));
					}
				rb.velocity = v;
			}
			foreach (Collider a in all)
				if (a.GetComponent<Rigidbody>() || a is CharacterController)
					foreach (Collider b in all)
						if ((a.isTrigger || b.isTrigger) && Apart(a, b) && !Has(nowTouching, a, b) && Overlap(a, b))
							nowTouching.Add((a, b));
			HashSet<(Collider, Collider)> oldContacts = contacts, oldTouching = touching;
			contacts = nowContacts;
			touching = nowTouching;
			SendPair(nowContacts, oldContacts, "OnCollision", true);
			SendPair(nowTouching, oldTouching, "OnTrigger", false);
		}

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			ignored.Clear();
			contacts.Clear();
			touching.Clear();
		}
	}
}
