/*
 * Level-up popup that Show fills with the new level and with the battery caps for the old and new
 * levels before handing it to PopupManager. It closes only on the close tag, and only while its
 * tap-to-continue object is active. At that point PopupManager runs the exit animation, and the
 * callback stored by Show runs afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommanderLvlUpPopup : Popup
{
	public Text levelTitle;
	public Text maxBatteriesOld;
	public Text maxBatteriesNew;
	public Text robotsLevel;

	public GameObject tapToContinue;

	public AudioClip fx;

	//--------------------------------------------------------
	private Action	onDone;

	//--------------------------------------------------------
	public override void OnPopupPanelButtonClick( string buttonTag )
	{
		// will only work if tap to continue is active
		if( tapToContinue.activeInHierarchy == true )
		{
			if( buttonTag == ButtonTagEscapeKey )
			{
				PopupManager.Instance.Done(this, onDone);
			}
		}
	}

	// =======================================================

	public override void AnimateIn()
	{
		// Overrides the base transform animation; this popup only plays its sound, one frame
		// later.
		this.DoOnNextFrame( () => 
		{
			SoundManager.Play( fx );
		} );
	}

	// =======================================================

	public override void AnimateOut( Action _onDone )
	{
		Animator anim = GetComponent<Animator>();
		anim.SetTrigger( "Out" );
		// The fixed half-second wait gives the Out animation time to play before the manager hides
		// and destroys the popup.
		this.DoAfterSeconds(0.5f, () => 
		{
			_onDone.SafeInvoke();
		});
	}

	// =======================================================

	public override Color BGColor()
	{
		// Fully transparent, so the separator behind this popup does not dim the scene.
		return new Color (0f, 0f, 0f, 0f);
	}

	// =======================================================

	/// <summary>
	/// Shows the level up popup.
	/// </summary>
	/// <param name="_oldLevel">Previous level.</param>
	/// <param name="_newLevel">New level.</param>
	/// <param name="_onDone">on done.</param>
	public static Popup Show(int _oldLevel, int _newLevel, Action _onDone)
	{
		CommanderLvlUpPopup popup = PopupManager.Instance.CreatePopupFromName("CommanderLvlUpPopup") as CommanderLvlUpPopup;
		popup.onDone = _onDone;

		// Concatenating with an empty string turns the integer into text.
		popup.levelTitle.text 		= string.Empty + _newLevel;

		popup.maxBatteriesOld.text 	= string.Empty + WarRobotsBlackboard.Instance.tweaks.GetNumBatteries(_oldLevel);
		popup.maxBatteriesNew.text 	= string.Empty + WarRobotsBlackboard.Instance.tweaks.GetNumBatteries(_newLevel);

		popup.robotsLevel.text 		= string.Empty + _newLevel;

		PopupManager.Instance.Show(popup);

		return popup;
	}
}
