using UnityEngine;

// Enlarges its object while highlighted.
public class Highlighter : MonoBehaviour {

	public float scale = 1.25f;

	public bool highlighted { get; private set; }
	Vector3 baseScale;

	void Awake() {
		baseScale = transform.localScale;
	}

	public void Highlight( bool _on ) {
		highlighted = _on;
		transform.localScale = _on ? baseScale * scale : baseScale;
	}
}
