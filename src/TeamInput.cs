/*
 * Base of whatever plays a team: told when that team's turn starts and ends.
 */
using UnityEngine;

public class TeamInput : MonoBehaviour {

	public int team;

	public virtual void OnTurnStart() {
	}

	public virtual void OnTurnEnd() {
	}
}
