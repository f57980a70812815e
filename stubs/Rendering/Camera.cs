// Stand-in for UnityEngine.Camera (the engine is not here): nothing is drawn; it holds the camera settings and
// does the perspective projection maths (looking along its transform's forward, the whole screen as its
// viewport) between world, viewport (0..1, z = depth) and screen (pixels, z = depth) space.
using System;

namespace UnityEngine
{

	public class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f, m_NearClipPlane = 0.3f;
		[SerializeField] int m_CullingMask = -1;

		// The first enabled camera of the scene tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
		public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
		// Width over height of the screen
		float aspect => (float)pixelWidth / pixelHeight;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		// Camera space: origin at the camera, +z along its forward (scale ignored, as the engine's view matrix does)
		Vector3 ToCamera(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
		Vector3 FromCamera(Vector3 local) => transform.position + transform.rotation * local;
		float HalfHeightAt(float depth) => depth * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCamera(position);
			float h = HalfHeightAt(c.z), w = h * aspect;
			return new Vector3(0.5f + 0.5f * c.x / w, 0.5f + 0.5f * c.y / h, c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeightAt(position.z), w = h * aspect;
			return FromCamera(new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

		// From the near plane through the point, away from the eye
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			return new Ray(origin, origin - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
	}
}
