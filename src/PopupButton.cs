/*
 * Forwards clicks on a UI button to the nearest parent Popup as a string id, which defaults to the
 * object's name, and plays either the close sound or a generic click sound. If a drag begins after
 * pointer down, the release that follows is not treated as a click, so scroll gestures do not
 * trigger buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopupButton : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IBeginDragHandler
{
	public string id;

	//--------------------------------------------------------
	private bool ignoreClick = false;

	//--------------------------------------------------------
	private Button button;
	private Popup popup;
	
	//--------------------------------------------------------
	private void Start ()
	{
		if (string.IsNullOrEmpty (id))
		{
			id = this.gameObject.name;
		}
				
		button = GetComponent<Button>();
		popup = GetComponentInParent<Popup>();
	}
	
	//--------------------------------------------------------
	/// <summary>
	/// Handles the pointer down.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerDown (PointerEventData eventData)
	{
		// Each new press clears the drag mark left by the previous gesture.
		ignoreClick = false;
		Debug.Log ("Down");
	}

	//--------------------------------------------------------
	/// <summary>
	/// Handles the pointer click.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerClick (PointerEventData eventData)
	{
		Debug.Log ("OnPointerClick");
		if(!ignoreClick)
		{
			// Without a Button component the click always passes; with one, it passes only while
			// the button is interactable.
			if(button ==null || button.interactable)
			{
				popup.OnPopupPanelButtonClick (id);
				Debug.Log ("OnPointerClick2");

				// "close" is the same tag Popup uses for the escape key, so close buttons and
				// escape take the same path.
				if(id == "close")
				{
					SoundManager.Play(Resources.Load("Sounds/sfx_temp_ui_popupclosebutton") as AudioClip);
				}
				else
				{
					SoundManager.Play(Resources.Load("Sounds/sfx_temp_ui_buttonfoursides2") as AudioClip);
				}
			}
		}
	}

	//--------------------------------------------------------
	public void OnBeginDrag( PointerEventData eventData )
	{
		ignoreClick = true;
	}
}
