// Stand-in for UnityEngine.Canvas (the engine is not here): nothing is drawn; it holds how its UI would be
// layered (sortingOrder).
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		[SerializeField] int m_SortingOrder;

		public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
	}
}
