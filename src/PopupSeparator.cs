/*
 * Clicking the backdrop sends the close tag to the sibling popup, but only when that popup is
 * frontmost.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopupSeparator : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		Popup popup = transform.parent.GetComponentInChildren<Popup>();
		if(popup != null && PopupManager.Instance.IsInFront(popup) == true)
		{
			popup.OnPopupPanelButtonClick("close");
		}
	}
}
