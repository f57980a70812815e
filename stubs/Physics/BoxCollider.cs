// Stand-in for UnityEngine.BoxCollider (the engine is not here): a box (center, size in local space) that
// turns, moves and scales with its transform.
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center, m_Size = Vector3.one;
		public Vector3 center { get => m_Center; set => m_Center = value; }
		public Vector3 size { get => m_Size; set => m_Size = value; }

		public override Bounds bounds => WorldBounds(m_Center, m_Size * 0.5f);

		// Slab test in local space; a ray starting inside the box does not hit it, as in the engine
		internal override bool LocalRaycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			ToLocal(ray, out Vector3 o, out Vector3 d);
			Vector3 min = m_Center - m_Size * 0.5f, max = m_Center + m_Size * 0.5f;
			float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tEnter) { tEnter = t1; axis = i; }
				tExit = Math.Min(tExit, t2);
			}
			if (axis < 0 || tEnter > tExit || tEnter < 0f || tEnter > maxDistance) return false;
			hit.distance = tEnter;
			hit.point = ray.GetPoint(tEnter);
			return true;
		}
	}
}
