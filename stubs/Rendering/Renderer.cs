// Stand-in for UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer (the engine is not here): nothing
// is drawn; they hold the enabled flag and the materials. Reading material/materials first gives the renderer
// its own copies of the shared materials, as in the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		[System.NonSerialized] List<Material> instances;

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }

		public Material sharedMaterial
		{
			get => m_Materials.Length > 0 ? m_Materials[0] : null;
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get => (Material[])m_Materials.Clone();
			set => m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
		}
		public Material material
		{
			get => m_Materials.Length > 0 ? Own(0) : null;
			set => sharedMaterial = value;
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return sharedMaterials; }
			set => sharedMaterials = value;
		}

		Material Own(int i)
		{
			Material m = m_Materials[i];
			if (m != null && !(instances ??= new List<Material>()).Contains(m))
			{
				m = new Material(m) { name = m.name + " (Instance)" };
				instances.Add(m);
				m_Materials[i] = m;
			}
			return m;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Mesh m_Mesh;
		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
	}
}
