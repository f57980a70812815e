public static class MenuStateMap
{
	/// <summary>
	/// Starts the battle of the blackboard's mission: the Game scene builds it from
	/// WarRobotsBlackboard.Instance.mission.
	/// </summary>
	public static void LoadBlackboardMission()
	{
		SceneLoader.LoadScene("Game");
	}
}
