/*
 * A settings popup with sound and music toggles plus exit and retry actions. The toggles start
 * from volumes saved in PlayerPrefs; changing one sets its manager's volume to 1 or 0 and reports
 * the choice to analytics. The current volumes are written back when the popup is destroyed. Exit
 * and retry each open a SurrenderPopup whose confirm action logs the abandoned mission and leaves
 * the current scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : Popup
{
	public Toggle fxToggle;
	public Toggle musicToggle;

	//--------------------------------------------------------
	private void Start ()
	{
		// Any non-zero saved volume counts as on, and a missing key defaults to 1.
		fxToggle.isOn 		= PlayerPrefs.GetFloat("FxVolume", 1) != 0;
		musicToggle.isOn 	= PlayerPrefs.GetFloat("MusicVolume", 1) != 0;
	}

	//--------------------------------------------------------
	private void OnDestroy ()
	{
		// Saves the managers' volumes rather than the toggles, so whatever volume is active at
		// destruction is what gets stored.
		PlayerPrefs.SetFloat("FxVolume", SoundManager.Volume);
		PlayerPrefs.SetFloat("MusicVolume", MusicManager.Volume);
	}

	//--------------------------------------------------------
	/// <summary>
	/// Raises the popup panel button click event.
	/// </summary>
	/// <param name="buttonTag">Button tag.</param>
	public override void OnPopupPanelButtonClick (string buttonTag)
	{
		if (buttonTag == ButtonTagEscapeKey)
		{
			PopupManager.Instance.Done (this, () =>
			                           {
			});
		}
		else 
		if (buttonTag == "exit")
		{
			// The cancel actions are empty, so cancelling only closes the confirmation and leaves
			// settings open.
			SurrenderPopup.Show( () => 
			                    {
				DeltaDNA.Singleton<AnalyticsManager>.Instance.MissionAbandoned(GameFSM.Instance.stateChangeTeam.turn);
				SceneLoader.LoadScene("Scene_Menu");
			}, () => 
			                    {
			},
			"Exit");
		}
		else
		if( buttonTag == "retry" )
		{
				SurrenderPopup.Show( () => 
				{
					DeltaDNA.Singleton<AnalyticsManager>.Instance.MissionAbandoned(GameFSM.Instance.stateChangeTeam.turn);
					// Retry spends the mission's required batteries again before reloading the
					// mission from the blackboard.
					WarRobotsBlackboard.Instance.savegame.Batteries.Consume( WarRobotsBlackboard.Instance.mission.batteriesRequired );
					MenuStateMap.LoadBlackboardMission();
				}, () => 
				{
				},
				"Retry");
		}
	}

	//--------------------------------------------------------
	public void OnFxSettingChanged()
	{
		// Toggles are all-or-nothing: volume is either 1 or 0.
		SoundManager.Volume = fxToggle.isOn ? 1.0f : 0.0f;
		DeltaDNA.Singleton<AnalyticsManager>.Instance.Options("FX", fxToggle.isOn.ToString());
	}

	//--------------------------------------------------------
	public void OnMusicSettingChanged()
	{
		MusicManager.Volume = musicToggle.isOn ? 1.0f : 0.0f;
		DeltaDNA.Singleton<AnalyticsManager>.Instance.Options("Music", musicToggle.isOn.ToString());
	}

	//--------------------------------------------------------
	/// <summary>
	/// Shows the settings popup.
	/// </summary>
	/// <param name="_name">Name.</param>
	public static Popup Show(string _name = "SettingsPopup")
	{
		SettingsPopup popup = PopupManager.Instance.CreatePopupFromName(_name) as SettingsPopup;
		
		PopupManager.Instance.Show(popup);

		return popup;
	}
}
