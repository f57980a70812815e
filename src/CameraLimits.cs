/*
 * Bounds for the game camera: the ground point at the screen centre stays within minX..maxX and
 * minZ..maxZ, and the camera's height within minY..maxY.
 */
using UnityEngine;

public class CameraLimits : MonoBehaviour {

	public float minX = -10f, maxX = 60f;
	public float minZ = -20f, maxZ = 50f;
	public float minY = 10f, maxY = 45f;

	public Vector3 Clamp( Vector3 _point ) {
		return new Vector3( Mathf.Clamp( _point.x, minX, maxX ), _point.y, Mathf.Clamp( _point.z, minZ, maxZ ) );
	}
}
