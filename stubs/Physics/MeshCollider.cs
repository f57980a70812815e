// Stand-in for UnityEngine.MeshCollider (the engine is not here): the triangles of sharedMesh placed by its
// transform; rays hit the front faces only (clockwise seen from the ray), as the engine's mesh shapes do.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		[SerializeField] Mesh m_SharedMesh;
		public Mesh sharedMesh { get => m_SharedMesh; set => m_SharedMesh = value; }

		public override Bounds bounds
		{
			get
			{
				if (m_SharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = m_SharedMesh.bounds;
				return WorldBounds(b.center, b.extents);
			}
		}

		internal override bool LocalRaycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			if (m_SharedMesh == null) return false;
			Vector3[] v = m_SharedMesh.m_Vertices;
			int[] tris = m_SharedMesh.m_Triangles;
			if (v.Length == 0 || tris.Length < 3) return false;
			ToLocal(ray, out Vector3 o, out Vector3 d);
			if (!m_SharedMesh.bounds.IntersectRay(new Ray(o, d))) return false;
			float best = maxDistance;
			int bestTri = -1;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				// Moller-Trumbore; det > 0 only for front faces
				Vector3 a = v[tris[i]], e1 = v[tris[i + 1]] - a, e2 = v[tris[i + 2]] - a;
				Vector3 p = Vector3.Cross(d, e2);
				float det = Vector3.Dot(e1, p);
				if (det <= 1e-12f) continue;
				Vector3 s = o - a;
				float u = Vector3.Dot(s, p) / det;
				if (u < 0f || u > 1f) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(d, q) / det;
				if (w < 0f || u + w > 1f) continue;
				float t = Vector3.Dot(e2, q) / det;
				if (t >= 0f && t <= best) { best = t; bestTri = i; }
			}
			if (bestTri < 0) return false;
			hit.distance = best;
			hit.point = ray.GetPoint(best);
			return true;
		}
	}
}
