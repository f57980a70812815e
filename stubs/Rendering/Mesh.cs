// Stand-in for UnityEngine.Mesh (the engine is not here): vertex data and triangles, with normals and bounds
// computed from them. Getters hand out copies, as the engine does.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		internal Vector3[] m_Vertices = new Vector3[0];
		internal int[] m_Triangles = new int[0];
		Vector3[] m_Normals = new Vector3[0];
		Color[] m_Colors = new Color[0];
		Bounds m_Bounds;

		public Mesh() { }

		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; }
		// Setting the triangles recomputes the bounds, as in the engine
		public int[] triangles
		{
			get => (int[])m_Triangles.Clone();
			set
			{
				int[] t = value ?? new int[0];
				if (t.Length % 3 != 0) throw new ArgumentException("Mesh.triangles: the index count must be a multiple of 3");
				foreach (int i in t) if (i < 0 || i >= m_Vertices.Length) throw new ArgumentException("Mesh.triangles: some indices refer to out of bounds vertices");
				m_Triangles = (int[])t.Clone();
				RecalculateBounds();
			}
		}
		public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }

		public void Clear()
		{
			m_Vertices = new Vector3[0]; m_Triangles = new int[0]; m_Normals = new Vector3[0];
			m_Colors = new Color[0]; m_Bounds = default;
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = default; return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}

		// Per vertex: the area-weighted average of the normals of the triangles using it
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh { name = name };
			m.m_Vertices = m_Vertices; m.m_Triangles = m_Triangles; m.m_Normals = m_Normals;
			m.m_Colors = m_Colors; m.m_Bounds = m_Bounds;
			return m;
		}
	}
}
