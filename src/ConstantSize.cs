/*
 * Scales the object by its camera-space depth every frame, so its size on screen stays fixed.
 */
using UnityEngine;

public class ConstantSize : MonoBehaviour {
	public float scaleFactor = 0.05f;

	void LateUpdate() {
		float p = Camera.main.transform.InverseTransformPoint(transform.position).z;
		transform.localScale = Vector3.one * p * scaleFactor;
	}
}
