/*
 * Highlight multiplies the scale captured in Awake by scale, 1.25 by default, or restores it.
 */
using UnityEngine;

// Enlarges its object while highlighted.
public class Highlighter : MonoBehaviour {

	public float scale = 1.25f;

	Vector3 baseScale;

	void Awake() {
		baseScale = transform.localScale;
	}

	public void Highlight( bool _on ) {
		transform.localScale = _on ? baseScale * scale : baseScale;
	}
}
