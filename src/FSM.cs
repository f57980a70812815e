/*
 * Runs one state at a time. ChangeState exits the current state, makes the new one current, hands
 * it this FSM and enters it last, so a state may change to another from inside its own Enter. When
 * the FSM is destroyed, the current state is exited.
 */
using System;
using UnityEngine;

public class FSM : MonoBehaviour {

	public State currentState {
		get; private set;
	}

	[Serializable]
	public class State {
		[NonSerialized] public FSM fsm;

		public virtual void Exit() {
		}
	}

	[Serializable]
	public abstract class State1Param<T> : State {
		public abstract void Enter( T _param );
	}

	[Serializable]
	public abstract class State2Params<T1, T2> : State {
		public abstract void Enter( T1 _param1, T2 _param2 );
	}

	public void ChangeState<T>( State1Param<T> _state, T _param ) {
		SetState( _state );
		_state.Enter( _param );
	}

	public void ChangeState<T1, T2>( State2Params<T1, T2> _state, T1 _param1, T2 _param2 ) {
		SetState( _state );
		_state.Enter( _param1, _param2 );
	}

	// leaving the scene ends the current state too (states check whether the game is going away)
	private void OnDestroy() {
		if( currentState != null ) {
			currentState.Exit();
		}
	}

	private void SetState( State _state ) {
		if( currentState != null ) {
			currentState.Exit();
		}
		currentState = _state;
		_state.fsm = this;
	}
}
