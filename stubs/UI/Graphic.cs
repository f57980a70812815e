// Stand-in for UnityEngine.UI.Graphic, Text and Image (the engine is not here): nothing is drawn;
// they hold what the screen would show (colour, material, text, fill amount).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultMaterial;

		[SerializeField] Color m_Color = Color.white;
		[SerializeField] protected Material m_Material;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public virtual Material material
		{
			get
			{
				if (m_Material != null) return m_Material;
				if (s_DefaultMaterial == null) s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
				return s_DefaultMaterial;
			}
			set { m_Material = value; }
		}
	}

	public class Text : Graphic
	{
		[SerializeField] protected string m_Text = "";

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public class Image : Graphic
	{
		[SerializeField] float m_FillAmount = 1f;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}
}
