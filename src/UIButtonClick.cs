/*
 * Turns pointer clicks on a UI element into events and sounds, and ignores the click that ends a
 * drag. Pointer-down clears the drag flag, begin-drag sets it, and the click handler checks it
 * before it fires the static event and then the per-instance event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class UIButtonClick : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IBeginDragHandler {
	public string id;
	public AudioClip clickSound;
	public AudioClip clickDisabledSound;
	public bool mute;

	public static event Action<string, UIButtonClick> onAnyButtonClick;
	public event Action<string, UIButtonClick> onClick;

	Button button;
	bool ignoreClick;

	void Start () {
		if(string.IsNullOrEmpty(id)) {
			id = gameObject.name;
		}
		button = GetComponent<Button>();
	}

	public void OnPointerDown (PointerEventData eventData) {
		ignoreClick = false;
	}

	public void OnPointerClick (PointerEventData eventData) {
		if(!ignoreClick) {
			// A missing Button component counts as enabled. A non-interactable button fires no
			// events and only plays the disabled sound, unless the button is muted.
			if(button == null || button.interactable) {
				onAnyButtonClick.SafeInvoke(id, this);
				onClick.SafeInvoke (id, this);
				if(!mute) {
					if(clickSound != null) {
						SoundManager.Play(clickSound);
					} else {
						SoundManager.Play(Resources.Load("Sounds/sfx_temp_ui_buttonfivesides") as AudioClip);
					}
				}
			} else {
				if(!mute) {
					if(clickDisabledSound != null) {
						SoundManager.Play(clickDisabledSound);
					} else {
						SoundManager.Play(Resources.Load("Sounds/sfx_temp_ui_tap_disabled") as AudioClip);
					}
				}
			}
		}
	}

	public void OnBeginDrag (PointerEventData eventData) {
		ignoreClick = true;
	}
}
