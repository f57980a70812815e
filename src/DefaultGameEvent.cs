/*
 * Builds a named DeltaDNA event pre-filled with platform, Unity version, and commander level and
 * XP from the savegame.
 */
using DeltaDNA;
using UnityEngine;

public class DefaultGameEvent : GameEvent<DefaultGameEvent>
{
	public DefaultGameEvent(string name) : base(name)
	{
		AddParam("platform", Application.platform);
		AddParam("sdkVersion", Application.unityVersion);
		AddParam("userLevel", WarRobotsBlackboard.Instance.savegame.CommanderLvl);
		AddParam("userXP", WarRobotsBlackboard.Instance.savegame.commanderLvlXP);
	}
}
