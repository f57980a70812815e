// Stand-in for UnityEngine.TextMesh (the engine is not here): the text and colour a 3D label would show.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Color m_Color = Color.white;

		public string text { get => m_Text; set => m_Text = value; }
		public Color color { get => m_Color; set => m_Color = value; }
	}
}
