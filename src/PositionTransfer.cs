/*
 * Keeps an object over a world point as seen by the main camera while it renders through the UI
 * camera. Start leaves a pivot where the object was, detaches the object, and picks the first
 * camera whose culling mask includes the UI layer. LateUpdate places the object at the pivot's
 * viewport spot on that camera.
 */
using UnityEngine;

public class PositionTransfer : MonoBehaviour
{
	private Camera 		sourceCamera;
	private Camera 		targetCamera;
	private Transform 	pivot;

	//--------------------------------------------------------
	private void Start ()
	{
		pivot = new GameObject ("PositionTransferPivot").transform;
		pivot.transform.parent = transform.parent;
		pivot.transform.localPosition = transform.localPosition;
		pivot.transform.localRotation = transform.localRotation;
		pivot.transform.localScale = transform.localScale;
		
		transform.parent = null;
		transform.rotation = Quaternion.Euler (0, 0, 0);
		
		sourceCamera = Camera.main;
		Camera[] cameras = FindObjectsOfType<Camera> ();
		foreach (Camera cam in cameras)
		{
			if ((cam.cullingMask & (1 << LayerMask.NameToLayer ("UI"))) != 0)
			{
				targetCamera = cam;
				break;
			}
		}
	}
	
	//--------------------------------------------------------
	private void LateUpdate ()
	{
		Vector3 position;
		
		position = sourceCamera.WorldToViewportPoint (pivot.transform.position);
		// The depth is fixed at 28 units past the UI camera's near plane, whatever the pivot's own
		// distance.
		position.z = targetCamera.nearClipPlane + 28f;
		
		transform.position = targetCamera.ViewportToWorldPoint (position);
	}
}
