// Stand-in for UnityEngine.Collider (the engine is not here): base of the shapes that ray queries and
// trigger contacts (see Physics) work on.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		static Collider() { Physics.Init(); }

		[SerializeField] bool m_Enabled = true, m_IsTrigger;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		// World-space axis-aligned box around the shape
		public abstract Bounds bounds { get; }

		// Ray against this collider only (whatever its layer, enabled flag or trigger flag, as in the engine)
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			if (!LocalRaycast(ray, maxDistance, out hitInfo)) return false;
			hitInfo.collider = this;
			return true;
		}


		// The ray is taken to the object's local space: with the local direction left unnormalized the ray
		// parameter stays the world distance, even under scale.
		protected void ToLocal(Ray ray, out Vector3 origin, out Vector3 direction)
		{
			origin = transform.InverseTransformPoint(ray.origin);
			direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
		}

		protected Bounds WorldBounds(Vector3 localCenter, Vector3 localExtents)
		{
			Bounds b = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(localCenter + Vector3.Scale(localExtents, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f))));
			return b;
		}

		internal abstract bool LocalRaycast(Ray ray, float maxDistance, out RaycastHit hit);
	}
}
