/*
 * Declares the analytics hooks the game calls for turns, missions, mecha actions, UI taps, options
 * and transactions. Every body here is empty, so an instance of this base class discards each
 * call, and a subclass overrides only the hooks it wants to record.
 */
using DeltaDNA;
using UnityEngine;

public class AnalyticsWrapper : MonoBehaviour
{
	public virtual void EndTurn(int turn)
	{
	}

	public virtual void FtueInteraction(string UIAction, string UIName, string UIType, string ftueStep)
	{
	}

	public virtual void GameEnded()
	{
	}

	public virtual void LevelUp(int energy)
	{
	}

	public virtual void MechaAction()
	{
	}

	public virtual void MechaLevelUp(string mechaName, int mechaLevel)
	{
	}

	public virtual void MechaMove()
	{
	}

	public virtual void MissionAbandoned(int turn)
	{
	}

	public virtual void MissionCompleted(int turn)
	{
	}

	public virtual void MissionFailed(int turn)
	{
	}

	public virtual void MissionStarted(int turn)
	{
	}

	public virtual void Options(string action, string option)
	{
	}

	public virtual void StartTurn(int turn)
	{
	}

	public virtual void Transaction(Product productsSpent, Product productsReceived)
	{
	}

	/// <summary>
	/// UIType and UIAction fall back to "Home" and "TAP" when a caller passes only a name.
	/// </summary>
	public virtual void UiInteraction(string UIName, string UIType = "Home", string UIAction = "TAP")
	{
	}
}
