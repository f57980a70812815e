// Stand-in for UnityEngine.RaycastHit (the engine is not here): what a ray query hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}
}
