// The game's rules: damage, height and line of sight, paths and reach, the turn's end,
// hits, the batteries and the savegame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using D = PowerUp.HexAttackInfo.Damage;

/// <summary>
/// Rules checked through the game's own types, mostly without any input commands.
/// </summary>
public class RuleTests : Fixture
{
	/// <summary>
	/// A null path is written as "none", so an impossible path can be asserted as a string.
	/// </summary>
	static string Cells(IEnumerable<HexCell> cells) =>
		cells == null ? "none" : string.Join(" ", cells.Select(c => c.coordinates.X + "," + c.coordinates.Z));

	[Fact]
	public void DefenceIsRaisedInForestsAndLoweredInWater()
	{
		Host.Boot("Game");
		// attack * 10 / (defence + 10), the defence first scaled by the tile: forest 1.5, water 0.5
		Assert.Equal((4, 21), (new D(C(4, 3), 30, 3).deffense, new D(C(4, 3), 30, 3).damage));
		Assert.Equal((1, 27), (new D(C(6, 4), 30, 3).deffense, new D(C(6, 4), 30, 3).damage));
		// -300 / 11 is about -27.3, which becomes -28.
		Assert.Equal(-28, new D(C(0, 0), -30, 1).damage);	// a heal rounds down as well
	}

	/// <summary>
	/// Arguments: the shooter's index, its cell, the target's cell, whether the wall is raised, the
	/// expected attack and whether the shot fails.
	/// </summary>
	[Theory]
	[InlineData(0, 3, 4, 4, 4, false, 37, false)]	// from above: 30 * 1.25
	[InlineData(0, 4, 4, 3, 4, false, 22, false)]	// from below: 30 * 0.75
	[InlineData(0, 0, 0, 0, 4, true, 30, true)]	// a wall in between
	[InlineData(3, 3, 4, 4, 4, false, 20, false)]	// a parabolic shot ignores height
	[InlineData(3, 0, 0, 0, 4, true, 20, false)]	// and flies over walls
	public void StraightShotsGainFromHeightAndNeedALineOfSight(int shooter, int sx, int sz, int tx, int tz, bool wall, int attack, bool fail)
	{
		Host.Boot("Game");
		Warrior w = P(shooter), target = E(0);
		Put(w, sx, sz);
		Put(target, tx, tz);
		if (wall) {
			// Raising 0,2 to height 3 puts a wall between 0,0 and 0,4; the mesh is refreshed
			// afterwards.
			C(0, 2).Height = 3;
			Grid.RefreshMesh(true);
		}
		PowerUp.HexAttackInfo info = w.powerUps[0].GetAttackInfo(Grid, w, w.GetCell(), target.GetCell(), false);
		Assert.Equal(attack, info.damages[0].attack);
		Assert.Equal(fail, info.fail);
		Assert.Equal(fail, Grid.GetCell(info.impactEnd) != target.GetCell());	// a blocked shot ends on the wall
	}

	[Fact]
	public void ParabolicShotsArcFromStartToEndAtTheirAngle()
	{
		Host.Boot("Scene_Menu");
		ParabolicShoot s = new GameObject("Shot").AddComponent<ParabolicShoot>();
		s.start = new Vector3(0, 1, 0);
		s.end = new Vector3(6, 1, 0);
		s.speed = 3f;
		s.angle = 45f;
		// The shot covers 6 units at speed 3, so it lasts 2.
		Assert.Equal(2f, s.Endtime());
		Assert.Equal(s.start, s.GetPos(0f));
		Assert.Equal(s.end, s.GetPos(2f));
		// Halfway along at 45 degrees the arc is 1.5 above the straight line between the two ends.
		Assert.True((s.GetPos(1f) - new Vector3(3, 2.5f, 0)).magnitude < 1e-4f);	// leaving at 45 degrees
		s.angle = 0f;
		Assert.True((s.GetPos(1f) - new Vector3(3, 1, 0)).magnitude < 1e-4f);	// a straight throw
	}

	[Fact]
	public void PathsAndReachAvoidRocksOccupantsHolesAndHighClimbs()
	{
		Host.Boot("Game");
		HexGrid g = Grid;
		// The validator's argument is the highest climb allowed in one step.
		HexGrid.CellValidator walk = new HexGrid.MovementCellValidator(1), leap = new HexGrid.MovementCellValidator(2);
		Assert.Null(g.GetPath(C(0, 3), C(1, 3), walk));	// a rock
		Assert.Null(g.GetPath(C(0, 0), C(1, 1), walk));	// a warrior
		Assert.Null(g.GetPath(C(4, 2), C(5, 2), walk));	// below the ground
		Assert.Equal("4,4 4,3 3,3 3,4", Cells(g.GetPath(C(4, 4), C(3, 4), walk)));	// up 2 by two steps of 1
		Assert.Equal("4,4 3,4", Cells(g.GetPath(C(4, 4), C(3, 4), leap)));
		Assert.Equal("3,4 4,4", Cells(g.GetPath(C(3, 4), C(4, 4), walk)));	// any drop
		HashSet<HexCell> near = new HashSet<HexCell>(), far = new HashSet<HexCell>();
		// With a budget of 1 the neighbour 3,4 is left out because climbing to it costs two; a
		// budget of 2 reaches it.
		g.GetCells(near, C(4, 4), 1, 2, leap);
		g.GetCells(far, C(4, 4), 2, 2, leap);
		Assert.Equal("3,5 4,3 4,4 4,5 5,3", Cells(near.OrderBy(c => c.coordinates.X * 100 + c.coordinates.Z)));
		Assert.Contains(C(3, 4), far);	// a climb costs two
		Assert.DoesNotContain(C(5, 4), far);
	}

	[Fact]
	public void LocksNestAndTellTheLastUnlockWhateverItIsGiven()
	{
		LockCounter l = new LockCounter();
		int told = 0;
		// The handler counts every call, so the asserts can tell whether OnUnlocked fired.
		l.OnUnlocked += _ => told++;
		l.Lock();
		l.Lock();
		l.Unlock();
		Assert.True(l.IsLocked() && told == 0);
		l.Unlock();
		Assert.True(!l.IsLocked() && told == 1);
		l.Lock();
		// Unlock(false) still fires OnUnlocked once the count reaches zero.
		l.Unlock(false);
		Assert.True(!l.IsLocked() && told == 2);
	}

	[Fact]
	public void TheTurnEndsByItselfOnceEveryWarriorIsDone()
	{
		Host.Boot("Game");
		// Only P(3) has anything left to do once these three are marked done.
		foreach (Warrior w in G.teams[0].warriors.Take(3)) w.moveDone = w.attackDone = true;
		Run("tap 1 1", "tap 3 0", "tap 3 0");
		Assert.True(G.ui.endTurnParticles.activeSelf);	// moved, and nothing left in reach
		Assert.Equal("1/10", G.ui.roundText.text);
		Put(E(1), 3, 4);
		// Once the last warrior's attack is spent the turn ends by itself; the AI plays and hands
		// back, so the round becomes 2.
		Run("tap 3 0", "tap 3 4");
		Assert.Equal("2/10", G.ui.roundText.text);
		Assert.Equal(0, G.stateChangeTeam.currentTeam);
	}

	[Fact]
	public void AHitTakesTheShieldFirstHealsUpToFullAndKillsAtZero()
	{
		Host.Boot("Game");
		Warrior w = P(0);
		WarriorThumbnail thumbnail = w.thumbnail;
		bool finished = false, done = false;
		w.OnShieldFinished += () => finished = true;
		w.SetShield(20);
		// The 20 of shield takes the first 15; the next hit uses up the 5 left and takes 10 from
		// life, and OnShieldFinished fires.
		w.Hit(15, null);
		Assert.Equal((5, 100, false), (w.shield, w.JustLife, finished));
		w.Hit(15, null);
		Assert.Equal((0, 90, true), (w.shield, w.JustLife, finished));
		Assert.Equal(0.9f, w.lifeBar.fill.fillAmount, 3);
		// A heal of 50 stops at the full 100.
		w.Hit(-50, null);
		Assert.Equal(100, w.JustLife);
		// A lethal hit takes the warrior out of its team at once; the callback runs and the object
		// is destroyed only after Settle.
		w.Hit(100, () => done = true);
		Assert.DoesNotContain(w, G.teams[0].warriors);
		Assert.True(thumbnail.dead && thumbnail.deadMark.activeSelf);
		Host.Settle();
		Assert.True(done && w == null);
	}

	[Fact]
	public void BatteriesAreConsumedRechargeWithTimeAndFill()
	{
		Host.Boot("Scene_Menu");
		long empty = 0;
		// 5 units, each recharging in 60 seconds; the stored ticks mark when the meter was
		// emptied, and 0 counts as full.
		GasMeter g = new GasMeter(new Ptr<long>(() => empty, v => empty = v), 5, 60f);
		Assert.Equal(5, g.GetNumUnits());	// never emptied: full
		Assert.Equal(TimeSpan.Zero, g.TimeUntilFull());
		Assert.True(g.Consume(2));
		Assert.Equal(3, g.GetNumUnits());
		Assert.True(File.Exists(Path.Combine(data, "savegame.json")));
		// With 2 units missing, a full recharge takes 2 * 60 seconds.
		Assert.InRange(g.TimeUntilFull().TotalSeconds, 119, 120);
		Assert.InRange(g.TimeUntilNextDelivery().TotalSeconds, 59, 60);
		Assert.True(g.Consume(1) && g.Consume(2));
		Assert.Equal(0, g.GetNumUnits());
		Assert.False(g.Consume());
		Assert.InRange(g.SecondsForFirstDelivery(), 58, 60);
		g.FillOneUnit();
		Assert.Equal(1, g.GetNumUnits());
		// Emptied 150 seconds ago gives 150 / 60 = 2 units; emptied 270 seconds ago gives 4, and
		// FillOneUnit brings it to 5.
		empty = DateTime.Now.AddSeconds(-150).Ticks;
		Assert.Equal(2, g.GetNumUnits());	// recharged one every 60 seconds
		empty = DateTime.Now.AddSeconds(-270).Ticks;
		g.FillOneUnit();
		Assert.Equal(5, g.GetNumUnits());	// the last unit fills it
		g.Consume(5);
		g.Fill();
		Assert.Equal(5, g.GetNumUnits());
	}

	[Fact]
	public void TheSavegameLoadsWithDefaultsOrFromItsFile()
	{
		Host.Boot("Scene_Menu");
		Savegame s = WarRobotsBlackboard.Instance.savegame;
		// The defaults: commander level 1, 10 batteries recharging every 600 seconds and a single
		// Phoenix.
		Assert.Equal((1, 10, 600f), (s.CommanderLvl, s.Batteries.maxSize, s.Batteries.rechargingSpeed));
		Assert.Equal(Warrior.WarriorModel.Phoenix, s.mechs.Single().model);
		File.WriteAllText(Path.Combine(data, "savegame.json"), "{\"commanderLvl\":4,\"softCoins\":7,\"mechs\":[{\"model\":3,\"level\":2}]}");
		s = new Savegame();
		s.Load();
		// At level 4 the maximum is 16 batteries, and model 3 is read as the Bomber.
		Assert.Equal((4, 16, 7), (s.CommanderLvl, s.Batteries.maxSize, s.softCoins));
		Assert.Equal(Warrior.WarriorModel.Bomber, s.mechs.Single().model);
	}
}
