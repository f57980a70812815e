/*
 * Builds a DeltaDNA mission event tagged with the current mission, turn, analytics mission ID, and
 * commander and platform details, then logs the mission ID.
 */
using DeltaDNA;
using UnityEngine;

public class MissionGameEvent : GameEvent<MissionGameEvent>
{
	public MissionGameEvent(string name, int turn) : base(name)
	{
		// A mission counts as a tutorial only if its name exactly matches one of these six. For
		// example, Mission3 does, while Mission6 and mission3 do not.
		string[] tutos = new string[]
		{
			"Mission0",
			"Mission1",
			"Mission2",
			"Mission3",
			"Mission4",
			"Mission5"
		};
		bool isTuto = false;
		foreach (string item in tutos)
		{
			if (item == WarRobotsBlackboard.Instance.mission.name)
			{
				isTuto = true;
				break;
			}
		}
		AddParam("isTutorial", isTuto);

		AddParam("clientVersion", Application.version);
		AddParam("missionID", Singleton<AnalyticsManager>.Instance.missionID);
		AddParam("missionName", WarRobotsBlackboard.Instance.mission.name);
		AddParam("turn", turn);
		// The mecha fields are constant: health, height and shield are 0 and terrain is "default".
		AddParam("mechaHealth1", 0);
		AddParam("mechaHeight1", 0);
		AddParam("mechaShield1", 0);
		AddParam("mechaTerrain1", "default");
		AddParam("platform", Application.platform);
		AddParam("sdkVersion", Application.unityVersion);
		AddParam("userLevel", WarRobotsBlackboard.Instance.savegame.CommanderLvl);
		AddParam("userXP", WarRobotsBlackboard.Instance.savegame.commanderLvlXP);
		Debug.Log("missioID=" + Singleton<AnalyticsManager>.Instance.missionID);
	}
}
