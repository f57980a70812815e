/*
 * Show starts a countdown that keeps the red border frames visible, and Update hides them once the
 * countdown drops below zero. The main camera shakes only when no touch or left mouse button is
 * down, and the camera's touches are remapped after the shake.
 */
using UnityEngine;
using DG.Tweening;

public class DamageFeedback : MonoBehaviour {
	public GameObject damageFramesNode;
	float remainingTime;

	public void Show(float _seconds, bool showBorders) {
		remainingTime = _seconds;

		if (showBorders)
		{
			damageFramesNode.gameObject.SetActive(true);
		}

		if (!(Input.touchCount > 0 || Input.GetMouseButton(0)))
        {
			DragableCamera cam = GameFSM.Instance.hexGrid.GetComponent<DragableCamera>();
            Camera.main.DOShakePosition(1f, 0.5f, 10).OnComplete(() =>
            {
				cam.RemapTouches();
			});
        }
	}

	void Update() {
		remainingTime -= Time.deltaTime;
		if (remainingTime < 0) {
			damageFramesNode.gameObject.SetActive(false);
		}
	}
}
