// Stand-in for UnityEngine.Bounds (the engine is not here): an axis-aligned box as center and extents.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 m_Center, m_Extents;

		public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center { get => m_Center; set => m_Center = value; }
		public Vector3 extents { get => m_Extents; set => m_Extents = value; }
		public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
		public Vector3 min { get => m_Center - m_Extents; set => SetMinMax(value, max); }
		public Vector3 max { get => m_Center + m_Extents; set => SetMinMax(min, value); }

		public void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
		public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, oa = o.min, ob = o.max;
			return a.x <= ob.x && b.x >= oa.x && a.y <= ob.y && b.y >= oa.y && a.z <= ob.z && b.z >= oa.z;
		}

		// Slab test; distance is 0 when the origin is inside
		public bool IntersectRay(Ray ray) => IntersectRay(ray, out _);
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, a = min, b = max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < a[i] || o[i] > b[i]) { distance = 0f; return false; }
					continue;
				}
				float t1 = (a[i] - o[i]) / d[i], t2 = (b[i] - o[i]) / d[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
			}
			if (tmax < Math.Max(tmin, 0f)) { distance = 0f; return false; }
			distance = Math.Max(tmin, 0f);
			return true;
		}

		public static bool operator ==(Bounds a, Bounds b) => a.center == b.center && a.extents == b.extents;
		public static bool operator !=(Bounds a, Bounds b) => !(a == b);
		public bool Equals(Bounds o) => m_Center.Equals(o.m_Center) && m_Extents.Equals(o.m_Extents);
		public override bool Equals(object other) => other is Bounds b && Equals(b);
		public override int GetHashCode() => m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
	}
}
