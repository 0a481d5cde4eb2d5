// Stand-in for Unity's physics, plain: rigidbodies move by their velocity each frame, sphere pairs that
// start to overlap send OnCollisionEnter, and 2D boxes answer the GUI's hit tests. No bounce.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Physics.Step, called once a frame by PlayerLoop.Frame, first moves each active rigidbody,
	/// then compares the overlapping sphere pairs with last frame's set to find the new ones.
	/// </summary>
	public enum ForceMode { Force = 0, VelocityChange = 2 }

	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }

	public class Rigidbody : Component
	{
		public float drag;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		Vector3 force;

		/// <summary>
		/// Force mode here ignores mass, as if it were 1, unlike Unity, which divides the force by
		/// the body's mass.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.VelocityChange)
				velocity += force;
			else
				this.force += force;
		}

		// There is no rotation.
		public void AddTorque (Vector3 torque)
		{
		}

		// Falls linearly to nothing at the radius.
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			// upwardsModifier is ignored here, unlike Unity, which moves the explosion's apparent
			// position down by it so that bodies are lifted.
			Vector3 d = transform.position - explosionPosition;
			if (d.magnitude < explosionRadius)
				AddForce(d.normalized * (explosionForce * (1f - d.magnitude / explosionRadius)), mode);
		}

		internal void Step (float dt)
		{
			ConstantForce constant = GetComponent<ConstantForce>();
			if (constant)
				force += constant.force;
			velocity = (velocity + force * dt) * Mathf.Max(0f, 1f - drag * dt);
			force = Vector3.zero;
			if (constraints == RigidbodyConstraints.FreezePositionZ)
				velocity.z = 0f;
			transform.position += velocity * dt;
		}
	}

	public class ConstantForce : Component
	{
		public Vector3 force;
	}

	public class Collider : Component
	{
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float worldRadius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			}
		}

		internal Vector3 velocity { get { return attachedRigidbody ? attachedRigidbody.velocity : Vector3.zero; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;

		internal Collision (SphereCollider self, SphereCollider other)
		{
			gameObject = other.gameObject;
			relativeVelocity = self.velocity - other.velocity;
			Vector3 toOther = (other.transform.position - self.transform.position).normalized;
			contacts = new ContactPoint[] { new ContactPoint { point = self.transform.position + toOther * self.worldRadius } };
		}
	}

	public static class Physics
	{
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

		public static bool GetIgnoreLayerCollision (int layer1, int layer2)
		{
			// Always false here, unlike Unity, which reports the layer collision matrix.
			return false;
		}

		internal static void Step ()
		{
			List<SphereCollider> spheres = new List<SphereCollider>();
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (!go.activeInHierarchy)
					continue;
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body)
					body.Step(Time.deltaTime);
				SphereCollider sphere = go.GetComponent<SphereCollider>();
				if (sphere)
					spheres.Add(sphere);
			}

			// Each sphere's place, reach and body are read once, not once a pair.
			int n = spheres.Count;
			Vector3[] centre = new Vector3[n];
			float[] reach = new float[n];
			bool[] moved = new bool[n];
			for (int i = 0; i < n; i++)
			{
				centre[i] = spheres[i].transform.position;
				reach[i] = spheres[i].worldRadius;
				moved[i] = spheres[i].attachedRigidbody;
			}

			// Pairs with a rigidbody that start to overlap this frame.
			HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)>();
			List<(SphereCollider, SphereCollider)> entered = new List<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					SphereCollider a = spheres[i], b = spheres[j];
					if ((moved[i] || moved[j]) && (centre[i] - centre[j]).magnitude < reach[i] + reach[j])
					{
						now.Add((a, b));
						if (!touching.Contains((a, b)))
							entered.Add((a, b));
					}
				}
			}
			touching = now;
			foreach ((SphereCollider a, SphereCollider b) in entered)
			{
				Collision forA = new Collision(a, b), forB = new Collision(b, a);
				a.gameObject.SendMessage("OnCollisionEnter", forA, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollisionEnter", forB, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Collider2D : Component
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal bool Contains (Vector2 p)
		{
			Vector3 c = transform.position, s = transform.lossyScale;
			return Mathf.Abs(p.x - c.x) <= size.x * Mathf.Abs(s.x) / 2f && Mathf.Abs(p.y - c.y) <= size.y * Mathf.Abs(s.y) / 2f;
		}
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
	}

	public static class Physics2D
	{
		// The rays of the orthographic GUI camera run along z; one that hits nothing gives the point (0,0).
		public static RaycastHit2D GetRayIntersection (Ray ray)
		{
			Vector2 p = new Vector2(ray.origin.x, ray.origin.y);
			return new RaycastHit2D { point = OverlapPoint(p) ? p : new Vector2(0f, 0f) };
		}

		public static Collider2D OverlapPoint (Vector2 point)
		{
			foreach (GameObject go in PlayerLoop.objects)
			{
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (box && go.activeInHierarchy && box.Contains(point))
					return box;
			}
			return null;
		}
	}
}
