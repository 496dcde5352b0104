// Stand-in for Unity's physics (engine not rebuilt): gravity, a Rigidbody that falls and moves by its velocity each fixed step, colliders with sizes and bounds, no collision detection.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// World axis-aligned box around a local box of a transform.
		internal static Bounds BoxBounds(Transform inTransform, Vector3 inCenter, Vector3 inSize)
		{
			Vector3 tMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), tMax = -tMin;
			for (int i = 0; i < 8; i++)
			{
				Vector3 tCorner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				Vector3 p = inTransform.TransformPoint(inCenter + Vector3.Scale(inSize, tCorner));
				tMin = new Vector3(Mathf.Min(tMin.x, p.x), Mathf.Min(tMin.y, p.y), Mathf.Min(tMin.z, p.z));
				tMax = new Vector3(Mathf.Max(tMax.x, p.x), Mathf.Max(tMax.y, p.y), Mathf.Max(tMax.z, p.z));
			}
			return new Bounds((tMin + tMax) * 0.5f, tMax - tMin);
		}
	}

	public class Rigidbody : Component
	{
		[SerializeField] Vector3 mVelocity;
		[SerializeField] bool mIsKinematic;
		[SerializeField] float mMass = 1f;
		[SerializeField] bool mUseGravity = true;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Vector3 velocity { get { return mVelocity; } set { mVelocity = value; } }
		public bool isKinematic { get { return mIsKinematic; } set { mIsKinematic = value; } }
		public float mass { get { return mMass; } set { mMass = value; } }
		public bool useGravity { get { return mUseGravity; } set { mUseGravity = value; } }

		/// <summary>
		/// The velocity changes at once by force / mass * fixedDeltaTime, even on a kinematic body.
		/// Unity's default force mode instead gathers the force for the next physics step and does
		/// nothing on a kinematic body.
		/// </summary>
		public void AddForce(Vector3 force) { mVelocity += force / mMass * Time.fixedDeltaTime; }

		/// <summary>
		/// Kinematic bodies still fall and move here, and nothing ever collides. In Unity a
		/// kinematic body moves only by script, and colliders stop each other.
		/// </summary>
		internal void Simulate(float inDeltaTime)
		{
			if (mUseGravity) mVelocity += Physics.gravity * inDeltaTime;
			transform.position += mVelocity * inDeltaTime;
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool mEnabled = true;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 mCenter;
		[SerializeField] Vector3 mSize = Vector3.one;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mSize; } set { mSize = value; } }
		public override Bounds bounds { get { return Physics.BoxBounds(transform, mCenter, mSize); } }
	}

	public class SphereCollider : Collider
	{
		[SerializeField] Vector3 mCenter;
		[SerializeField] float mRadius = 0.5f;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public float radius { get { return mRadius; } set { mRadius = value; } }

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float tRadius = mRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				return new Bounds(transform.TransformPoint(mCenter), Vector3.one * (2f * tRadius));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		[SerializeField] Vector3 mCenter;
		[SerializeField] float mRadius = 0.5f;
		[SerializeField] float mHeight = 2f;

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public float radius { get { return mRadius; } set { mRadius = value; } }
		public float height { get { return mHeight; } set { mHeight = value; } }
		/// <summary>
		/// There is no direction setting, so the capsule always lies along local Y, Unity's default
		/// direction.
		/// </summary>
		public override Bounds bounds { get { return Physics.BoxBounds(transform, mCenter, new Vector3(2f * mRadius, Mathf.Max(mHeight, 2f * mRadius), 2f * mRadius)); } }
	}

	public class MeshCollider : Collider { }

	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public virtual bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return enabled && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 mCenter;
		[SerializeField] Vector2 mSize = Vector2.one;

		public Vector2 center { get { return mCenter; } set { mCenter = value; } }
		public Vector2 size { get { return mSize; } set { mSize = value; } }
		public override Bounds bounds { get { return Physics.BoxBounds(transform, mCenter, mSize); } }

		// Tested in the box's own space, so rotation and scale count.
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 l = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return enabled && Mathf.Abs(l.x - mCenter.x) <= mSize.x * 0.5f && Mathf.Abs(l.y - mCenter.y) <= mSize.y * 0.5f;
		}
	}

	// What OnCollisionEnter/Exit/Stay receive; the host makes one for the other object's collider.
	public class Collision
	{
		readonly Collider mCollider;

		public Collision(Collider inCollider) { mCollider = inCollider; }

		public Collider collider { get { return mCollider; } }
		public GameObject gameObject { get { return mCollider.gameObject; } }
	}
}
