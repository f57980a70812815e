/*
 * Records the turn, then on the next frame raises onPreTurn and moves on to stateChangeTeam unless
 * a listener cleared continueAutomatically.
 */
using System;
using UnityEngine;

[Serializable]
public class StatePreTurn : FSM.State1Param<int>
{
    public event Action<StatePreTurn, int, int> onPreTurn;
    public int turn { get; private set; }

    [HideInInspector]
    public bool continueAutomatically = true;

    public override void Enter(int _turn)
    {
        turn = _turn;

        continueAutomatically = true;

        // _turn 0 gives playerTurn 1, whose index is stateChangeTeam.turn - 1.
        int playerTurn = (_turn + 1) % 2;
        int turnIdx = (playerTurn == 0) ? GameFSM.Instance.stateChangeTeam.turn : GameFSM.Instance.stateChangeTeam.turn - 1;

        fsm.DoOnNextFrame(() =>
        {
            onPreTurn.SafeInvoke(this, turnIdx, playerTurn);
            
            if (continueAutomatically)
            {
                fsm.ChangeState(GameFSM.Instance.stateChangeTeam, _turn);
            }
        });
    }
}
