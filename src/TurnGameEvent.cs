/*
 * Builds a DeltaDNA turn event with the same mission, turn, platform and commander fields as
 * MissionGameEvent, without the isTutorial flag or log. The values are read from the blackboard
 * and the analytics manager at construction.
 */
using DeltaDNA;
using UnityEngine;

public class TurnGameEvent : GameEvent<TurnGameEvent>
{
	public TurnGameEvent(string name, int turn) : base(name)
	{
		AddParam("clientVersion", Application.version);
		AddParam("missionID", Singleton<AnalyticsManager>.Instance.missionID);
		AddParam("missionName", WarRobotsBlackboard.Instance.mission.name);
		AddParam("turn", turn);
		// The mecha fields are constant zeros and "default".
		AddParam("mechaHealth1", 0);
		AddParam("mechaHeight1", 0);
		AddParam("mechaShield1", 0);
		AddParam("mechaTerrain1", "default");
		AddParam("platform", Application.platform);
		AddParam("sdkVersion", Application.unityVersion);
		AddParam("userLevel", WarRobotsBlackboard.Instance.savegame.CommanderLvl);
		AddParam("userXP", WarRobotsBlackboard.Instance.savegame.commanderLvlXP);
	}
}
