// Stand-in for the Unity engine's physics: colliders as boxes, spheres and character capsules, plain movement
// without collision solving, explosion pushes, overlap queries and OnTriggerEnter when a trigger starts to overlap.
// A disabled collider has empty bounds, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum CollisionFlags { None }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		protected virtual Vector3 Extents { get { return Vector3.one * 0.5f; } }

		public Bounds bounds
		{
			get
			{
				if (!enabled)
				{
					return new Bounds();
				}
				Vector3 s = transform.lossyScale;
				Vector3 e = Extents;
				return new Bounds(transform.TransformPoint(center), 2 * new Vector3(Mathf.Abs(e.x * s.x), Mathf.Abs(e.y * s.y), Mathf.Abs(e.z * s.z)));
			}
		}

		/// <summary>
		/// Only this GameObject is searched, unlike Unity, which also gives a Rigidbody found on a
		/// parent.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		protected override Vector3 Extents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		protected override Vector3 Extents { get { return Vector3.one * radius; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		[NonSerialized] public Vector3 velocity;

		protected override Vector3 Extents { get { return new Vector3(radius, height * 0.5f, radius); } }
		/// <summary>
		/// Always true in this stub, unlike Unity, where it tells whether the last Move touched
		/// ground below.
		/// </summary>
		public bool isGrounded { get { return true; } }

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}

		/// <summary>Moves at speed (units per second) along the ground; no gravity is simulated.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0;
			Move(speed * Time.deltaTime);
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		/// <summary>
		/// Drag defaults to 2 and gravity to off here, unlike Unity, where drag starts at 0 and
		/// useGravity at true.
		/// </summary>
		public float drag = 2f;
		public bool isKinematic;
		public bool useGravity;
		[NonSerialized] public Vector3 velocity;

		public void Sleep() { velocity = Vector3.zero; }
		/// <summary>
		/// Force is applied at once, as Impulse is, and Acceleration as VelocityChange, unlike
		/// Unity, which scales Force and Acceleration by the fixed time step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += mode == ForceMode.Impulse || mode == ForceMode.Force ? force / mass : force; }

		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 from = transform.position - position;
			float falloff = radius > 0 ? Mathf.Clamp01(1 - from.magnitude / radius) : 1;
			AddForce((from.normalized + Vector3.up * upwardsModifier).normalized * force * falloff, mode);
		}
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static Collider[] Live()
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Live().Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}

		/// <summary>True when a solid collider other than a character's crosses the segment.</summary>
		public static bool Linecast(Vector3 start, Vector3 end)
		{
			return Live().Any(c => !c.isTrigger && !(c is CharacterController) && Crosses(c.bounds, start, end));
		}

		static bool Crosses(Bounds b, Vector3 start, Vector3 end)
		{
			float enter = 0, exit = 1;
			Vector3 d = end - start;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-6f)
				{
					if (start[i] < b.min[i] || start[i] > b.max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (b.min[i] - start[i]) / d[i], t2 = (b.max[i] - start[i]) / d[i];
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			return enter <= exit;
		}

		internal static void Step()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
			{
				body.transform.position += body.velocity * Time.deltaTime;
				body.velocity *= Mathf.Clamp01(1 - body.drag * Time.deltaTime);
			}
			Collider[] live = Live();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Length; i++)
			{
				for (int j = i + 1; j < live.Length; j++)
				{
					Collider a = live[i], b = live[j];
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
					{
						KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
						now.Add(pair);
						if (!touching.Contains(pair))
						{
							Enter(a, b);
							Enter(b, a);
						}
					}
				}
			}
			touching = now;
		}

		static void Enter(Collider self, Collider other)
		{
			if (self.enabled && other.enabled && self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
			{
				self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
