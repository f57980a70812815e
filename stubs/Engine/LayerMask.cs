// Stand-in for UnityEngine.LayerMask (the engine is not here): a bit mask of layers, with the
// engine's built-in layer names (no project layers are defined).
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < names.Length; i++) if (names[i].Length > 0 && names[i] == layerName) return i;
			return -1;
		}
	}
}
