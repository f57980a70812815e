using System;
using UnityEngine;

public class Popup : MonoBehaviour
{
	protected const string ButtonTagEscapeKey = "close";

	//--------------------------------------------------------
	protected virtual void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && PopupManager.Instance.IsInFront(this) == true)
		{
			OnPopupPanelButtonClick(ButtonTagEscapeKey);
		}
	}
	
	//--------------------------------------------------------
	/// <summary>
	/// Raises the popup panel button click event.
	/// </summary>
	/// <param name="buttonTag">Button tag.</param>
	public virtual void OnPopupPanelButtonClick( string buttonTag )
	{
	}
	
	//--------------------------------------------------------
	/// <summary>
	/// Animates in.
	/// </summary>
	public virtual void AnimateIn()
	{
		WarRobotsTools.AnimateIn( this.transform, null );
	}
	
	//--------------------------------------------------------
	/// <summary>
	/// Animates out.
	/// </summary>
	/// <param name="_onDone">On done.</param>
	public virtual void AnimateOut( Action _onDone )
	{
		WarRobotsTools.AnimateOut(this.transform, _onDone);
	}

	//--------------------------------------------------------
	/// <summary>
	/// Background color shown behind the popup.
	/// </summary>
	/// <returns>The color.</returns>
	public virtual Color BGColor()
	{
		return new Color( 0f, 0f, 0f, 0.5647059f );
	} 
}
