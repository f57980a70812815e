// The settings and surrender popups, the game over screens and the analytics events.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenTests : Fixture
{
	/// <summary>
	/// Returns the first loaded object of type T, or null when there is none, so the tests can
	/// check whether a popup is open.
	/// </summary>
	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	static void KillAll(int team)
	{
		// Iterates over a copy of the team's warrior list, so the loop stays valid even if a
		// lethal hit removes a warrior from the list.
		foreach (Warrior w in G.teams[team].warriors.ToArray()) w.Hit(1000, null);
		Host.Settle();
	}

	[Fact]
	public void SettingsTogglesAreKeptInPrefsAndThePopupClosesByButtonEscapeOrBackground()
	{
		Host.Boot("Game");
		Run("click showSettings");
		SettingsPopup popup = Find<SettingsPopup>();
		Assert.True(popup.fxToggle.isOn && popup.musicToggle.isOn);
		Run("toggle fx", "toggle music", "toggle music");
		// Toggling fx once turns it off (0), and toggling music twice turns it back on (1).
		Assert.Equal((0f, 1f), (SoundManager.Volume, MusicManager.Volume));
		Run("click close");
		// Unity's overloaded equality makes a destroyed object compare equal to null, even though
		// the local reference is still held.
		Assert.True(popup == null);
		// The pattern allows a '.', ',' or '}' after each digit, so the check holds whether the
		// volumes are written as integers or as decimals.
		Assert.Matches("\"FxVolume\":0[.,}].*\"MusicVolume\":1[.,}]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
		Run("click showSettings");
		popup = Find<SettingsPopup>();
		Assert.True(!popup.fxToggle.isOn && popup.musicToggle.isOn);
		Run("key escape");
		Assert.True(popup == null);
		// Clicking the background Separator is the third way to close the popup.
		Run("click showSettings", "click Separator");
		Assert.Null(Find<SettingsPopup>());
	}

	[Fact]
	public void ExitAndRetryActOnlyOnceConfirmedInTheSurrenderPopup()
	{
		Host.Boot("Game");
		GameFSM first = G;
		// Retry only opens a surrender popup that names the action; nothing restarts yet.
		Run("click showSettings", "click retry");
		SurrenderPopup surrender = Find<SurrenderPopup>();
		Assert.Equal("Retry", surrender.confirmText.text);
		Assert.True(PopupManager.Instance.IsInFront(surrender));
		Run("click close");
		Assert.True(surrender == null);
		// Cancelling left the same game running, with the settings popup still open underneath.
		Assert.Same(first, G);
		Assert.NotNull(Find<SettingsPopup>());
		// The popup's confirm button is also named "exit", so this second click confirms the retry
		// and replaces the game.
		Run("click retry", "click exit");
		Assert.True(first == null && G != null);
		Assert.Equal(9, WarRobotsBlackboard.Instance.savegame.Batteries.GetNumUnits());
		Assert.Null(Find<SettingsPopup>());
		Run("click showSettings", "click exit");
		Assert.Equal("Exit", Find<SurrenderPopup>().confirmText.text);
		Run("click exit");
		Assert.Equal("Scene_Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WinningSavesTheRewardsShowsStarsAndDrawersAndReplayConsumesBatteries()
	{
		Host.Boot("Game");
		KillAll(1);
		GameUI ui = G.ui;
		Assert.True(ui.winUI.activeSelf && !ui.loseUI.activeSelf);
		Assert.All(ui.starsOn, s => Assert.True(s.activeSelf));
		// Only active drawers are listed, so reward types that were not granted are left out.
		Assert.Equal("CommanderExp 120, SoftCoin 250, MechCoin 40, MechFragment 5",
			string.Join(", ", ui.rewardDrawers.Where(d => d.gameObject.activeSelf).Select(d => d.rewardType + " " + d.quantity.text)));
		Savegame saved = new Savegame();
		JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(data, "savegame.json")), saved);
		Assert.Equal((120, 250, 0, 40), (saved.commanderLvlXP, saved.softCoins, saved.hardCoins, saved.mechCoins));
		Assert.Equal(5, saved.mechFragments[Warrior.WarriorModel.Guardian]);
		Assert.Equal(3, saved.missionCompletesData[WarRobotsBlackboard.Instance.mission.name].stars);
		GameFSM first = G;
		Run("click replay");
		Assert.True(first == null && G != null);
		// A replay starts the new game in troop selection.
		Assert.Same(G.stateSelectTroop, G.fsm.currentState);
		Assert.Equal(9, WarRobotsBlackboard.Instance.savegame.Batteries.GetNumUnits());
	}

	[Fact]
	public void LosingShowsTheLoseScreenAndContinueLeavesForTheMenu()
	{
		Host.Boot("Game");
		KillAll(0);
		Assert.Same(G.stateGameOver, G.fsm.currentState);
		Assert.True(G.ui.loseUI.activeSelf && !G.ui.starsOn[0].activeSelf);
		// Losing writes no savegame file at all.
		Assert.False(File.Exists(Path.Combine(data, "savegame.json")));
		Run("click continue");
		Assert.Equal("Scene_Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AnalyticsEventsReachTheSDK()
	{
		Host.Boot("Game");
		List<string> events = new List<string>();
		// Keeps only log messages that begin as a JSON object with an eventName, so ordinary log
		// lines are ignored.
		Application.logMessageReceived += (m, s, t) => { if (m.StartsWith("{\"eventName\"")) events.Add(m); };
		Run("click changeTurn", "click showSettings", "toggle music");
		KillAll(1);
		string mission = WarRobotsBlackboard.Instance.mission.name;
		// The events are read only after Quit, so anything logged while shutting down is included.
		Host.Quit();
		Assert.Equal("endTurn startTurn options endTurn missionCompleted gameEnded",
			string.Join(" ", events.Select(e => e.Split('"')[3])));
		// Index 2 is the options event raised when music was toggled off.
		Assert.Contains("\"action\":\"Music\",\"option\":\"False\"", events[2]);
		Assert.Contains("\"rewardName\":\"missionCompleted " + mission + "\"", events[4]);
	}
}
