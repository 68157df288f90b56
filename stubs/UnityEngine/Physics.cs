// Stand-in for Unity's 2D physics (not Unity's code): bodies, colliders and collision messages.
namespace UnityEngine
{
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
	}

	public class Collider2D : Component
	{
		public Vector2 offset;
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
		internal static void Step(float dt) { }
	}
}
