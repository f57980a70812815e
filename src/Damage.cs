/*
 * Shows a floating number that rises three units over one second and fades out during the last
 * half second, then deactivates its object.
 */
using UnityEngine;
using DG.Tweening;

public class Damage : MonoBehaviour {
	public TextMesh text;

	public Color damageColor = Color.red;
	public Color healColor = Color.green;

	float GetTextAlpha() {
		return(text.color.a);
	}

	void SetTextAlpha(float value) {
		Color c = text.color;
		c.a = value;
		text.color = c;
	}

	public void Set(int damage) {
		text.text = Mathf.Abs(damage).ToString();
		// Positive values use the damage colour, and zero or negative values use the heal colour;
		// Abs removes the sign from the text.
		text.color = damage > 0 ? damageColor : healColor;
		SetTextAlpha(1.0f);

		text.transform.localPosition = Vector3.zero;

		DOTween.To (GetTextAlpha, SetTextAlpha, 0, 0.5f).SetDelay (0.5f);
		text.transform.DOMoveY (text.transform.position.y + 3f, 1f, false).OnComplete(() => {
			gameObject.SetActive(false);
		});
	}
}
