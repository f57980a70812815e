// A battle through the player's Game scene and its commands: start, selection, moves, attacks,
// power-ups, turns and auto-play.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using CC = HexCell.CellColor;

/// <summary>
/// Each fact boots a scene through Host, drives it with command strings passed to Run (tap with
/// cell coordinates, click with a control's name) and then reads GameFSM.Instance, its UI and the
/// warriors; the Fixture gives every fact a fresh data folder and quits the engine after it.
/// </summary>
public class BattleTests : Fixture
{
	/// <summary>
	/// A slot counts as showing a power only when its button is active and the icon child named
	/// "Icon_Power_" plus that power's name is active as well, so a hidden button whose icon is
	/// still on counts as not shown.
	/// </summary>
	static bool Shown(int button, string power) =>
		G.ui.powerUpButtons[button].gameObject.activeSelf && G.ui.powerUpButtons[button].icons.Find("Icon_Power_" + power).gameObject.activeSelf;

	[Fact]
	public void ABattleStartsWithBothTeamsAtTheirPointsOnThePlayersTurn()
	{
		Host.Boot("Game");
		// The scene's fixed layout: 72 cells, the player's four warriors along row 0 and row 1,
		// the three enemies in row 6, round 1 of 10 and none of the 3 enemies killed yet.
		Assert.Equal(72, G.hexGrid.cells.Length);
		Assert.Equal(1, C(1, 3).Tile);
		Assert.Equal(2, C(3, 4).Height);
		Assert.Equal("0,0 2,0 4,0 1,1", string.Join(" ", G.teams[0].warriors.Select(At)));
		Assert.Equal("-1,6 1,6 3,6", string.Join(" ", G.teams[1].warriors.Select(At)));
		Assert.Equal("1/10", G.ui.roundText.text);
		Assert.Equal("0/3", G.ui.enemiesText.text);
		Assert.Equal("Your turn", G.ui.turnText.text);
		Assert.True(G.ui.playerTurnText.gameObject.activeSelf && !G.ui.AITurnText.gameObject.activeSelf);
		Assert.Same(G.stateSelectTroop, G.fsm.currentState);
		Assert.Equal(0, G.stateChangeTeam.currentTeam);
		Assert.IsType<Human>(G.teams[0].teamInput);
		Assert.IsType<AI>(G.teams[1].teamInput);
		Assert.Equal(4, G.ui.thumbnailsPivot.childCount);
		// Only the team whose turn it is shows its selectors.
		Assert.All(G.teams[0].warriors, w => Assert.True(w.selector.gameObject.activeSelf));
		Assert.All(G.teams[1].warriors, w => Assert.False(w.selector.gameObject.activeSelf));
		// The auto-play fact below writes commander level 3 and then finds this button shown.
		Assert.False(G.ui.speedUpButton.gameObject.activeSelf);	// commander level 1
	}

	[Fact]
	public void SelectingShowsReachTargetsAndPowerUpsAndAnEnemysReach()
	{
		Host.Boot("Game");
		// Moving E(1) to 0,4 brings it within the Phoenix's reach, so selecting the Phoenix paints
		// it attackable.
		Put(E(1), 0, 4);
		Run("tap 0 0");
		Assert.Same(P(0), G.stateSelectTroop.selectedWarrior);
		Assert.Equal("-1,2 -1,3 0,0 0,1 0,2 0,3 1,0 1,2", Painted(CC.Movable));
		Assert.Equal("0,4", Painted(CC.Attackable));
		// E(1) has 100 life, so the bar previews 75 of 100 before anything is hit.
		Assert.Equal(0.75f, E(1).lifeBar.fill.fillAmount, 3);	// the preview of a 25 hit
		Assert.True(E(1).lifeBar.GetComponent<LifeBarIcons>().dangerIcon.activeSelf);	// it can shoot back
		Assert.True(E(1).lifeBar.transform.localScale.x > P(0).lifeBar.transform.localScale.x);	// highlighted
		Assert.Equal("Phoenix", G.ui.warriorInfo.nameText.text);
		Assert.True(Shown(0, "Shoot") && Shown(1, "Barrage") && !G.ui.powerUpButtons[2].gameObject.activeSelf);
		// Picking by thumbnail selects P(2), whose three power-ups differ from the Phoenix's two.
		Run("click Thumbnail2");
		Assert.Same(P(2), G.stateSelectTroop.selectedWarrior);
		Assert.True(Shown(0, "Shoot") && Shown(1, "HammerTime") && Shown(2, "Taunt"));
		// Tapping the enemy selects it instead: its preview is cleared, nothing is painted
		// movable, its own range is painted and no power-up button is shown.
		Run("tap 0 4");
		Assert.Same(E(1), G.stateSelectTroop.selectedWarrior);
		Assert.Equal(1f, E(1).lifeBar.fill.fillAmount);
		Assert.Equal("", Painted(CC.Movable));
		Assert.Contains("0,3", Painted(CC.EnemyRange).Split(' '));
		Assert.DoesNotContain("0,0", Painted(CC.EnemyRange).Split(' '));
		Assert.All(G.ui.powerUpButtons, b => Assert.False(b.gameObject.activeSelf));
	}

	[Fact]
	public void AWarriorWalksATappedTwicePathOnceATurn()
	{
		Host.Boot("Game");
		// The first tap on a reachable cell only draws the path; the warrior stays where it is.
		Run("tap 0 0", "tap 0 3");
		Assert.Equal("0,0", At(P(0)));
		Assert.Equal(4, G.pathRenderer.positionCount);
		// A second tap on the same cell commits the move and reparents the warrior under the
		// destination cell.
		Run("tap 0 3");
		Assert.Equal("0,3", At(P(0)));
		Assert.Same(C(0, 3).transform, P(0).transform.parent);
		Assert.True(P(0).moveDone && !P(0).attackDone);
		// After its move the same double tap does nothing, and no cells are painted movable any
		// more.
		Run("tap -1 3", "tap -1 3");
		Assert.Equal("0,3", At(P(0)));
		Assert.Equal("", Painted(CC.Movable));
	}

	[Fact]
	public void BasicAttacksTakeLifeByTheRuleAndAKillLeavesTheBoard()
	{
		Host.Boot("Game");
		Warrior bomber = E(2);	// defence 1, life 80
		Put(bomber, 3, 1);
		Run("tap 0 0");
		Assert.Contains("3,1", Painted(CC.Attackable).Split(' '));
		// The basic attack ends both of the warrior's actions, so its selector switches to Done.
		Run("tap 3 1");
		Assert.Equal(80 - 27, bomber.JustLife);	// 30 * 10 / 11
		Assert.True(P(0).attackDone && P(0).moveDone);
		Assert.True(P(0).selector.transform.Find("Done").gameObject.activeSelf && !P(0).selector.transform.Find("Selectable").gameObject.activeSelf);
		// The Bomber has 80 - 27 - 18 = 35 life left, so the third hit of 36 kills it; the null
		// check relies on Unity-style equality, which reports a destroyed object as null.
		Run("tap 2 0", "tap 3 1");
		Assert.Equal(53 - 18, bomber.JustLife);	// 20 * 10 / 11
		Run("tap 4 0", "tap 3 1");	// 40 * 10 / 11 = 36: a kill
		Assert.True(bomber == null);
		Assert.Equal("1/3", G.ui.enemiesText.text);
		Assert.Equal(2, G.teams[1].warriors.Count);
		Assert.Null(C(3, 1).GetComponentInChildren<Warrior>());
	}

	[Fact]
	public void BarrageHitsAroundItsTargetAndCoolsDown()
	{
		Host.Boot("Game");
		Put(E(0), 0, 4);	// defence 3
		Put(E(1), 1, 4);	// defence 2
		Run("tap 0 0", "click PowerUp1");
		Assert.Same(P(0).powerUps[1], G.stateSelectTroop.selectedPowerUp);
		// Barrage aimed at 0,4 also hits the neighbour at 1,4: a base attack of 20 gives 200 / 13
		// = 15 against defence 3 and 200 / 12 = 16 against defence 2.
		Run("tap 0 4");
		Assert.Equal(120 - 15, E(0).JustLife);
		Assert.Equal(100 - 16, E(1).JustLife);
		// Using a power-up leaves the basic attack available.
		Assert.False(P(0).attackDone);
		Assert.Equal(3, P(0).powerUps[1].currentCoolDown);
		Run("click changeTurn", "tap 0 0");
		Assert.Equal(2, P(0).powerUps[1].currentCoolDown);
		Assert.Equal(PowerUpButton.State.Disabled, G.ui.powerUpButtons[1].state);
		// With 2 of 3 cooldown turns left, the fill bar shows (3 - 2) / 3.
		Assert.Equal(1f / 3f, G.ui.powerUpButtons[1].fillBar.fillAmount, 3);
	}

	[Fact]
	public void JumpLandsOnAPickedCellAndHitsAroundIt()
	{
		Host.Boot("Game");
		Put(E(0), 3, 2);
		Put(E(1), 2, 3);
		Run("tap 1 1", "click PowerUp1");
		// The Jump's landing cells are painted; the rock at 1,3 is left out.
		Assert.Contains("2,2", Painted(CC.PowerUpRange).Split(' '));
		Assert.DoesNotContain("1,3", Painted(CC.PowerUpRange).Split(' '));	// the rock
		// The first tap only marks the impact cell; the second moves P(3) onto the cell and hits
		// both neighbours for 15 and 16, the same figures as a base attack of 20.
		Run("tap 2 2");
		Assert.Equal("1,1", At(P(3)));
		Assert.Equal("2,2", Painted(CC.Attackable));
		Run("tap 2 2");
		Assert.Equal("2,2", At(P(3)));
		Assert.Equal(C(2, 2).transform.position, P(3).transform.position);
		Assert.Equal(120 - 15, E(0).JustLife);
		Assert.Equal(100 - 16, E(1).JustLife);
		Assert.Equal(2, P(3).powerUps[1].currentCoolDown);
	}

	[Fact]
	public void HealerHealsAWoundedAllyAndShieldAbsorbsUntilUsedUp()
	{
		Host.Boot("Game");
		Warrior phoenix = P(0), doc = P(1);
		// Settle lets the hit play out before the Doc is selected.
		phoenix.Hit(50, null);
		Host.Settle();
		Run("tap 2 0", "click PowerUp1");
		Assert.Equal("0,0", Painted(CC.Attackable));
		Run("tap 0 0");
		Assert.Equal(50 + 25, phoenix.JustLife);	// -30 * 10 / 12
		Run("click PowerUp2");
		Assert.Equal("2,0", Painted(CC.Attackable));
		// The Doc shields itself: its 90 life plus 40 of shield gives 130.
		Run("tap 2 0");
		Assert.Equal(40, doc.shield);
		Assert.Equal(130, doc.TotalLife);
		Assert.True(doc.shieldBar.gameObject.activeSelf);
		Assert.NotNull(doc.transform.Find("TauntForcefield(Clone)"));
		// A hit of 50 takes all 40 of the shield and 10 of life, leaving 80; once the shield is
		// used up its bar and forcefield are removed.
		doc.Hit(50, null);
		Host.Settle();
		Assert.Equal(0, doc.shield);
		Assert.Equal(80, doc.JustLife);
		Assert.False(doc.shieldBar.gameObject.activeSelf);
		Assert.Null(doc.transform.Find("TauntForcefield(Clone)"));
	}

	[Fact]
	public void HammerTimeHitsEveryEnemyOnItsLine()
	{
		Host.Boot("Game");
		Put(E(0), 4, 1);
		Put(E(1), 4, 2);
		Run("tap 4 0", "click PowerUp1");
		Assert.Contains("4,4", Painted(CC.Attackable).Split(' '));	// the line's end
		// Aimed at the line's end 4,4, the hammer hits both enemies at 4,1 and 4,2 with a base of
		// 30: 300 / 13 = 23 against defence 3 and 300 / 12 = 25 against defence 2.
		Run("tap 4 4");
		Assert.Equal(120 - 23, E(0).JustLife);
		Assert.Equal(100 - 25, E(1).JustLife);
		Assert.Equal(3, P(2).powerUps[1].currentCoolDown);
		Assert.Null(Object.FindObjectOfType<Hammer>());	// back and put away
	}

	[Fact]
	public void TauntMakesEnemiesTargetTheTauntingWarriorForThreeTurns()
	{
		Host.Boot("Game");
		Warrior hammer = P(2), phoenix = E(1);
		// The Hammer taunts by targeting its own cell.
		Run("tap 4 0", "click PowerUp2", "tap 4 0");
		Assert.True(hammer.taunt);
		Put(phoenix, 3, 2);
		var targets = G.GetAttackableCells(phoenix, phoenix.GetCell(), phoenix.powerUps[0]);
		// While the taunt holds, the Phoenix's only target is the Hammer's cell 4,0.
		Assert.Equal(new[] { C(4, 0) }, targets.Select(t => G.hexGrid.GetCell(t.impactEnd)));
		// During the AI's turn only the Hammer is hit; the Doc and P(3) keep their full 90 and 80.
		Run("click changeTurn");
		Assert.True(hammer.JustLife < 140);
		Assert.Equal(90, P(1).JustLife);
		Assert.Equal(80, P(3).JustLife);
		// the last two of its three turns (the AI's focus would end the warrior first)
		PowerUp taunt = hammer.powerUps[2];
		// Fed directly, the taunt outlasts TurnChanged(1) and TurnChanged(0) and is gone after one
		// more TurnChanged(0); Settle lets the forcefield be removed.
		taunt.TurnChanged(1);
		taunt.TurnChanged(0);
		Assert.True(hammer.taunt);
		taunt.TurnChanged(0);
		Host.Settle();
		Assert.False(hammer.taunt);
		Assert.Null(hammer.transform.Find("TauntForcefield(Clone)"));
	}

	[Fact]
	public void EndingTheTurnLetsTheAIPlayAndHandsBack()
	{
		Host.Boot("Game");
		// The whole AI turn plays out within this one Run, and the turn comes back to the player.
		Run("click changeTurn");
		Assert.Equal("0,5 2,4 2,5", string.Join(" ", G.teams[1].warriors.Select(At)));
		Assert.Equal(90 - 33 - 18, P(1).JustLife);	// shot from above: 30 * 1.25 = 37 -> 33; then 20 -> 18
		Assert.Equal(0, G.stateChangeTeam.currentTeam);
		Assert.Same(G.stateSelectTroop, G.fsm.currentState);
		Assert.Equal("2/10", G.ui.roundText.text);
		Assert.True(G.ui.playerTurnText.gameObject.activeSelf);
		// Every player warrior is selectable again, with its move restored.
		Assert.All(G.teams[0].warriors, w => Assert.True(!w.moveDone && w.selector.state == Selector.State.Selectable));
	}

	[Fact]
	public void AutoPlayPlaysThePlayersTeamAtOnceAndPausesAndSpeedCyclesFromCommanderLevelThree()
	{
		// The savegame is written before boot so that the battle starts at commander level 3.
		File.WriteAllText(Path.Combine(data, "savegame.json"), "{\"commanderLvl\":3}");
		Host.Boot("Game");
		Assert.True(G.ui.speedUpButton.gameObject.activeSelf);
		UnityEngine.UI.Text speed = G.ui.speedUpButton.GetComponentInChildren<UnityEngine.UI.Text>();
		// Starting from x1, each click moves the speed on through 2, 3 and back to 1, setting
		// Time.timeScale and the label together.
		foreach (int x in new[] { 2, 3, 1 }) {
			Run("click changeSpeed");
			Assert.Equal(x, Time.timeScale);
			Assert.Equal("x" + x, speed.text);
		}
		// in the player's own turn the AI takes over at once and plays on to the player's next turn
		Run("click changePlayerAuto");
		Assert.True(G.ui.playerTeam.AIButton.transform.Find("Pause").gameObject.activeSelf);
		Assert.IsType<AI>(G.teams[0].teamInput);
		Assert.Equal(0, G.stateChangeTeam.currentTeam);
		Assert.Same(G.stateSelectTroop, G.fsm.currentState);
		// The team has moved and the Doc has been hit, so the AI has played the player's side.
		Assert.NotEqual("0,0 2,0 4,0 1,1", string.Join(" ", G.teams[0].warriors.Select(At)));
		Assert.NotEqual(90, P(1).JustLife);
		// pressed again, it gives the turn back: the Doc walks where it is told
		Run("click changePlayerAuto");
		Assert.Equal(GameFSM.Team.Input.Human, G.teams[0].input);
		Assert.IsType<Human>(G.teams[0].teamInput);
		// The Doc was left at 2,2; it is then picked by thumbnail and moved to 1,2 with a double
		// tap.
		Assert.Equal("2,2", At(P(1)));
		Run("click Thumbnail1", "tap 1 2", "tap 1 2");
		Assert.Equal("1,2", At(P(1)));
		Assert.Same(G.stateSelectTroop, G.fsm.currentState);
	}
}
