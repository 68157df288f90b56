// Stand-in for Unity's 2D physics (not Unity's code): bodies move by their velocity, fall by
// gravity unless kinematic and turn unless their rotation is frozen; a non-kinematic circle that
// meets another collider is pushed out and bounces off it, and both objects' scripts hear
// OnCollisionEnter2D when the contact begins. Sub-steps keep fast bodies from passing through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>Degrees a second.</summary>
		public float angularVelocity;
		/// <summary>Degrees.</summary>
		public float rotation;
		public bool isKinematic;
		public float gravityScale = 1;
		public RigidbodyConstraints2D constraints;

		/// <summary>The velocity of a point of the body, turning included.</summary>
		internal Vector2 PointVelocity(Vector2 point)
		{
			var r = point - (Vector2)transform.position;
			float w = angularVelocity * Mathf.Deg2Rad;
			return velocity + new Vector2(-w * r.y, w * r.x);
		}
	}

	public abstract class Collider2D : Component
	{
		public Vector2 offset;
		internal Rigidbody2D body => GetComponent<Rigidbody2D>();

		/// <summary>The point of this collider nearest to p.</summary>
		internal abstract Vector2 Closest(Vector2 p);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		/// <summary>The centre: the offset turns with the body.</summary>
		internal Vector2 center {
			get {
				float a = (body?.rotation ?? 0) * Mathf.Deg2Rad, cos = MathF.Cos(a), sin = MathF.Sin(a);
				return (Vector2)transform.position + new Vector2(offset.x * cos - offset.y * sin, offset.x * sin + offset.y * cos);
			}
		}

		internal override Vector2 Closest(Vector2 p)
		{
			var d = p - center;
			return center + d * (radius / d.magnitude);
		}
	}

	/// <summary>Axis-aligned.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Closest(Vector2 p)
		{
			var c = (Vector2)transform.position + offset;
			return new Vector2(Math.Clamp(p.x, c.x - size.x / 2, c.x + size.x / 2), Math.Clamp(p.y, c.y - size.y / 2, c.y + size.y / 2));
		}
	}

	public struct ContactPoint2D
	{
		public float normalImpulse { get; internal set; }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		const float Restitution = 0.5f, Slop = 0.01f;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float dt)
		{
			var live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
			var bodies = live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
			var colliders = live.SelectMany(o => o.GetComponents<Collider2D>()).ToList();
			// Enough sub-steps that no body moves more than 0.05 or turns more than 5 degrees in one.
			int steps = Math.Max(1, (int)Math.Ceiling(bodies.Select(b => Math.Max(b.velocity.magnitude / 0.05f, Math.Abs(b.angularVelocity) / 5)).DefaultIfEmpty(0).Max() * dt));
			float h = dt / steps;
			for (int s = 0; s < steps; s++) {
				foreach (var b in bodies) {
					if (b.constraints.HasFlag(RigidbodyConstraints2D.FreezeRotation)) b.angularVelocity = 0;
					if (!b.isKinematic) b.velocity += gravity * (b.gravityScale * h);
					b.transform.position += (Vector3)(b.velocity * h);
					b.rotation += b.angularVelocity * h;
				}
				var now = new HashSet<(Collider2D, Collider2D)>();
				foreach (var circle in colliders.OfType<CircleCollider2D>().Where(c => c.body != null && !c.body.isKinematic))
					foreach (var other in colliders.Where(o => o.gameObject != circle.gameObject))
						Collide(circle, other, now);
				touching = now;
			}
		}

		static void Collide(CircleCollider2D circle, Collider2D other, HashSet<(Collider2D, Collider2D)> now)
		{
			var c = circle.center;
			var q = other.Closest(c);
			var d = c - q;
			float dist = d.magnitude;
			// A centre inside the other circle is on the far side of its edge.
			if (other is CircleCollider2D o && Vector2.Dot(c - o.center, d) < 0) dist = -dist;
			bool wasTouching = touching.Contains((circle, other));
			// A contact lasts while the two stay within Slop of each other.
			if (dist >= circle.radius + Slop || dist >= circle.radius && !wasTouching) return;
			now.Add((circle, other));
			if (dist >= circle.radius) return;
			// A centre inside the other collider goes out upwards.
			var n = dist > 0 ? d * (1 / dist) : new Vector2(0, 1);
			var body = circle.body;
			body.transform.position += (Vector3)(n * (circle.radius - dist));
			float vn = Vector2.Dot(body.velocity - (other.body?.PointVelocity(q) ?? new Vector2(0, 0)), n);
			// A slow contact rests instead of bouncing.
			float impulse = vn >= 0 ? 0 : -vn * (vn < -1 ? 1 + Restitution : 1);
			body.velocity += n * impulse;
			if (wasTouching) return;
			var contacts = new[] { new ContactPoint2D { normalImpulse = impulse } };
			Enter(circle.gameObject, other.gameObject, contacts);
			Enter(other.gameObject, circle.gameObject, contacts);
		}

		static void Enter(GameObject target, GameObject other, ContactPoint2D[] contacts)
		{
			var collision = new Collision2D { gameObject = other, contacts = contacts };
			foreach (var b in target.GetComponents<MonoBehaviour>()) Engine.Call(b, "OnCollisionEnter2D", collision);
		}
	}
}
