// Stand-in for UnityEngine.Rigidbody (the engine is not here): no simulation; it only marks its colliders as a
// body that moves, which is what makes the engine report trigger contacts (one of the pair needs a Rigidbody).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField] bool m_IsKinematic, m_UseGravity = true;
		public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
		public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
	}
}
