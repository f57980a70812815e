// Stand-in for UnityEngine.MeshFilter (the engine is not here): holds the mesh an object shows.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		[System.NonSerialized] Mesh m_Instance;

		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
		// The first get makes the filter its own copy of a shared mesh, as in the engine
		public Mesh mesh
		{
			get
			{
				if (m_Mesh != null && m_Mesh != m_Instance)
				{
					m_Instance = m_Mesh.Copy();
					m_Instance.name = m_Mesh.name + " Instance";
					m_Mesh = m_Instance;
				}
				return m_Mesh;
			}
			set { m_Mesh = m_Instance = value; }
		}
	}
}
