// Stand-in for Unity's 2D physics (UnityEngine): no simulation; ray and line queries against BoxCollider2D boxes.
using System;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
		public bool simulated { get; set; } = true;
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			// Velocity changes at once, with Force mode scaled by Time.deltaTime, where Unity
			// applies forces during the next physics step over the fixed timestep.
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		// Segment a->b against the collider: the first hit as a fraction of the segment.
		internal virtual bool Cast(Vector2 a, Vector2 b, out float t) { t = 0; return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override bool Cast(Vector2 a, Vector2 b, out float t)
		{
			t = 0;
			Transform tr = transform;
			Vector3 s = tr.lossyScale;
			Quaternion rot = tr.rotation;
			Vector2 ax = rot * Vector3.right, ay = rot * Vector3.up;
			Vector2 centre = (Vector2)tr.position + (Vector2)(rot * new Vector3(offset.x * s.x, offset.y * s.y, 0));
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			// Into the box's frame, where it is axis aligned.
			Vector2 p = a - centre, d = b - a;
			Vector2 lp = new Vector2(Vector2.Dot(p, ax), Vector2.Dot(p, ay)), ld = new Vector2(Vector2.Dot(d, ax), Vector2.Dot(d, ay));
			float t0 = 0, t1 = 1;
			return Slab(lp.x, ld.x, hx, ref t0, ref t1) && Slab(lp.y, ld.y, hy, ref t0, ref t1) && (t = t0) >= 0;
		}

		static bool Slab(float p, float d, float h, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-9f) return p >= -h && p <= h;
			float u = (-h - p) / d, v = (h - p) / d;
			if (u > v) (u, v) = (v, u);
			t0 = Math.Max(t0, u);
			t1 = Math.Min(t1, v);
			return t0 <= t1;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public float fraction { get; set; }
		public float distance { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		// A zero direction (e.g. Vector3.forward seen in 2D) tests the point itself.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			// An infinite distance is capped at 1e6 units here; Unity's query has no such cap.
			Vector2 end = origin + direction.normalized * Math.Min(distance, 1e6f);
			RaycastHit2D hit = Linecast(origin, end, layerMask);
			hit.distance = hit.fraction * (end - origin).magnitude;
			return hit;
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D best = new RaycastHit2D();
			foreach (var c in Object.FindObjectsOfType<BoxCollider2D>())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Rigidbody2D rb = c.attachedRigidbody;
				if (rb != null && !rb.simulated) continue;
				if (c.Cast(start, end, out float t) && (best.collider == null || t < best.fraction))
					best = new RaycastHit2D { collider = c, fraction = t, point = start + (end - start) * t, distance = (end - start).magnitude * t };
			}
			return best;
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; set; }
		public Collider2D collider { get; set; }
	}

	public class Collision2D
	{
		public Collision2D(GameObject other, Collider2D otherCollider, Vector2 point)
		{
			gameObject = other;
			collider = otherCollider;
			contacts = new[] { new ContactPoint2D { point = point, collider = otherCollider } };
		}
		public GameObject gameObject { get; }
		public Collider2D collider { get; }
		public Transform transform => gameObject.transform;
		public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : gameObject.GetComponent<Rigidbody2D>();
		public ContactPoint2D[] contacts { get; }
		public ContactPoint2D GetContact(int index) => contacts[index];
	}
}
