/*
 * A confirmation popup whose confirm text Show sets. The exit tag runs the confirm action directly
 * and leaves the popup open; the close tag plays the exit animation and then runs cancel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SurrenderPopup : Popup
{
	public Text confirmText;

	//--------------------------------------------------------
	private Action	confirmExit;
	private Action	cancel;

	//--------------------------------------------------------
	public override void OnPopupPanelButtonClick (string buttonTag)
	{
		if(buttonTag == "exit")
		{
			confirmExit.Invoke();
		}
		else if (buttonTag == ButtonTagEscapeKey)
		{
			PopupManager.Instance.Done(this, () =>
			                           {
				cancel.SafeInvoke();
			});
		}
	}

	/// <summary>
	/// confirmString only changes the displayed label; the tag that confirms stays "exit".
	/// </summary>
	public static Popup Show(Action _confirmExit, Action _cancel, string confirmString = "Exit")
	{
		SurrenderPopup popup = PopupManager.Instance.CreatePopupFromName("SurrenderPopup") as SurrenderPopup;
		popup.confirmExit = _confirmExit;
		popup.cancel = _cancel;

		popup.confirmText.text = confirmString;

		PopupManager.Instance.Show(popup);

		return popup;
	}
}
