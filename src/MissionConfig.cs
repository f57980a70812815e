using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MissionConfig
{
	[Serializable]
	public class Rewards
	{
		[Serializable]
		public class Fragments
		{
			public Warrior.WarriorModel mechType;
			public int amount;
		}

		public int commanderXP;
		public int softCoins;
		public int hardCoins;
		public int mechCoins;
		public List<Fragments> fragments = new List<Fragments>();
	}

	public string name;
	public TextAsset level; // binary map read by HexGrid.Load
	public Vector2[] playerPoints; // axial cells where the player's warriors start
	public Vector2[] enemyPoints;
	public List<WarRobotsBlackboard.WarriorDef> enemies = new List<WarRobotsBlackboard.WarriorDef>();
	public float orientation; // camera turn around the map, degrees
	public int batteriesRequired;
	public Rewards rewards = new Rewards();

	public Rewards GetRewards()
	{
		return rewards;
	}
}
