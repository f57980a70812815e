// Stand-in for UnityEngine.LineRenderer and TrailRenderer (the engine is not here): nothing is drawn; they
// hold the line's points and colours, and the trail's length in seconds.
using System;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[0];
		[SerializeField] Color m_StartColor = Color.white, m_EndColor = Color.white;

		public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
		public Color startColor { get => m_StartColor; set => m_StartColor = value; }
		public Color endColor { get => m_EndColor; set => m_EndColor = value; }

		// Sets the first positionCount points, as in the engine
		public void SetPositions(Vector3[] positions) => Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
	}

	public class TrailRenderer : Renderer
	{
		[SerializeField] float m_Time = 5f;
		public float time { get => m_Time; set => m_Time = value; }
	}
}
