using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data shared between scenes: the mission to play, the player's warriors, the game tweaks and the
/// savegame. Made from the Blackboard resource the first time it is asked for, and kept on loads.
/// </summary>
public class WarRobotsBlackboard : MonoBehaviour
{
	[Serializable]
	public class WarriorDef
	{
		public GameObject prefab;
		public int level;
	}

	[Serializable]
	public class Tweaks
	{
		public float forestDeffenseModifier = 1f;
		public float waterDeffenseModifier = 1f;
		public float upperModifier = 1f;
		public float lowerModifier = 1f;
		public float batteriesRechargeTime = 10f;
		// Maximum batteries per commander level: entry 0 is level 1; higher levels use the last one.
		public int[] numBatteries = { 15 };

		public int GetNumBatteries(int _level)
		{
			return numBatteries[Mathf.Clamp(_level - 1, 0, numBatteries.Length - 1)];
		}
	}

	public int numRounds;
	public MissionConfig mission = new MissionConfig();
	public List<WarriorDef> warriors = new List<WarriorDef>();
	public Tweaks tweaks = new Tweaks();
	public Savegame savegame;
	public TextAsset editorLevel;

	static WarRobotsBlackboard instance;

	public static WarRobotsBlackboard Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Instantiate(Resources.Load("Blackboard") as GameObject).GetComponent<WarRobotsBlackboard>();
			}
			return instance;
		}
	}

	void Awake()
	{
		// Set before loading: the savegame asks for the tweaks through Instance.
		instance = this;
		DontDestroyOnLoad(gameObject);
		savegame = new Savegame();
		savegame.Load();
	}
}
