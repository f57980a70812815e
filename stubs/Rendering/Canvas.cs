// Stand-in for UnityEngine.Canvas (the engine is not here): nothing is drawn; it holds how its UI would be
// layered (sortingOrder, overrideSorting).
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		[SerializeField] int m_SortingOrder;
		[SerializeField] bool m_OverrideSorting;

		public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
		public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
	}
}
