/*
 * Implements each analytics hook by building a DeltaDNA event and handing it to the DDNA
 * singleton's RecordEvent. Turn hooks use TurnGameEvent, mission hooks use MissionGameEvent, and
 * the rest use DefaultGameEvent, with hook-specific parameters added on top of the ones those
 * constructors set. Rewards are reported as Product objects holding virtual currencies. Level and
 * mission data are read from the blackboard when the hook is called, so they reflect whatever
 * state it holds at that moment.
 */
using DeltaDNA;
using UnityEngine;

public class DeltaDNAAnalyticsWrapper : AnalyticsWrapper
{
	public override void EndTurn(int turn)
	{
		TurnGameEvent gameEvent = new TurnGameEvent("endTurn", turn);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void FtueInteraction(string UIAction, string UIName, string UIType, string ftueStep)
	{

		DefaultGameEvent gameEvent = new DefaultGameEvent("ftueInteraction");
		// DefaultGameEvent does not set clientVersion, so the UI, options and transaction hooks
		// add it themselves.
		gameEvent.AddParam("clientVersion", Application.version);
		gameEvent.AddParam("UIAction", UIAction);
		gameEvent.AddParam("UIName", UIName);
		gameEvent.AddParam("UIType", UIType);
		gameEvent.AddParam("ftueStep", ftueStep);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);

	}

	public override void GameEnded()
	{
		DefaultGameEvent gameEvent = new DefaultGameEvent("gameEnded");
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void LevelUp(int energy)
	{
		DefaultGameEvent gameEvent = new DefaultGameEvent("levelUp");
		// The level is read at call time, so the new level is reported only if the savegame was
		// already updated before this hook runs.
		gameEvent.AddParam("levelUpName", WarRobotsBlackboard.Instance.savegame.CommanderLvl.ToString());
		// The reward is a nested Params object holding a fixed name and a Product with the energy
		// amount as GRIND-type currency "energy".
		gameEvent.AddParam("reward", new Params().AddParam("rewardName", "levelUp").AddParam("rewardProducts", new Product().AddVirtualCurrency("energy", "GRIND", energy)));
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void MechaAction()
	{
		DefaultGameEvent gameEvent = new DefaultGameEvent("mechaAction");
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void MechaLevelUp(string mechaName, int mechaLevel)
	{
		DefaultGameEvent gameEvent = new DefaultGameEvent("mechaLevelUp");
		gameEvent.AddParam("mechaName", mechaName);
		gameEvent.AddParam("mechaLevel", mechaLevel);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}
	public override void MechaMove()
	{
		DefaultGameEvent gameEvent = new DefaultGameEvent("mechaMove");
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void MissionAbandoned(int turn)
	{
		MissionGameEvent gameEvent = new MissionGameEvent("missionAbandoned", turn);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void MissionCompleted(int turn)
	{
		MissionGameEvent gameEvent = new MissionGameEvent("missionCompleted", turn);
		Product products = new Product();
		MissionConfig.Rewards rewards = WarRobotsBlackboard.Instance.mission.GetRewards();
		// Soft coins and mech XP are typed GRIND and hard coins PREMIUM. The rewards' mechCoins
		// value is reported under the name mechXP.
		products.AddVirtualCurrency("softCoins", "GRIND", rewards.softCoins).AddVirtualCurrency("hardCoins", "PREMIUM", rewards.hardCoins).AddVirtualCurrency("mechXP", "GRIND", rewards.mechCoins);
		// Each fragment entry adds one currency named fragment_ plus its mech type. For example,
		// entries of types A and B add fragment_A and fragment_B, and an entry of type A appearing
		// twice calls AddVirtualCurrency twice.
		for (int i = 0; i < rewards.fragments.Count; i++)
		{
			products.AddVirtualCurrency("fragment_" + rewards.fragments[i].mechType, "PREMIUM_GRIND", rewards.fragments[i].amount);
		}
		// The reward name joins a fixed prefix with the mission name, for example
		// "missionCompleted Mission3".
		gameEvent.AddParam("reward", new Params().AddParam("rewardName", "missionCompleted " + WarRobotsBlackboard.Instance.mission.name).AddParam("rewardProducts", products));
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void MissionFailed(int turn)
	{
		MissionGameEvent gameEvent = new MissionGameEvent("missionFailed", turn);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void MissionStarted(int turn)
	{
		MissionGameEvent gameEvent = new MissionGameEvent("missionStarted", turn);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void Options(string action, string option)
	{
		DefaultGameEvent gameEvent = new DefaultGameEvent("options");
		gameEvent.AddParam("clientVersion", Application.version);
		gameEvent.AddParam("action", action);
		gameEvent.AddParam("option", option);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void StartTurn(int turn)
	{
		TurnGameEvent gameEvent = new TurnGameEvent("startTurn", turn);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void Transaction(Product productsSpent, Product productsReceived)
	{
		DefaultGameEvent gameEvent = new DefaultGameEvent("transaction");
		gameEvent.AddParam("clientVersion", Application.version);
		// The type and name are fixed to PURCHASE and mech_unlock whatever products are passed.
		gameEvent.AddParam("transactionType", "PURCHASE");
		gameEvent.AddParam("transactionName", "mech_unlock");
		gameEvent.AddParam("productsReceived", productsReceived);
		gameEvent.AddParam("productsSpent", productsSpent);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}

	public override void UiInteraction(string UIName, string UIType = "Home", string UIAction = "TAP")
	{
		DefaultGameEvent gameEvent = new DefaultGameEvent("uiInteraction");
		gameEvent.AddParam("clientVersion", Application.version);
		gameEvent.AddParam("UIName", UIName);
		gameEvent.AddParam("UIType", UIType);
		gameEvent.AddParam("UIAction", UIAction);
		Singleton<DDNA>.Instance.RecordEvent(gameEvent);
	}
}
