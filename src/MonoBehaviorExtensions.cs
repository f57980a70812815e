/*
 * Runs an action later on a behaviour's coroutines: after some seconds of scaled time, or on the
 * next frame.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviorExtensions {

	public static void DoAfterSeconds( this MonoBehaviour _behaviour, float _seconds, Action _action ) {
		_behaviour.StartCoroutine( AfterSeconds( _seconds, _action ) );
	}

	public static void DoOnNextFrame( this MonoBehaviour _behaviour, Action _action ) {
		_behaviour.StartCoroutine( OnNextFrame( _action ) );
	}

	private static IEnumerator AfterSeconds( float _seconds, Action _action ) {
		yield return new WaitForSeconds( _seconds );
		_action.SafeInvoke();
	}

	private static IEnumerator OnNextFrame( Action _action ) {
		yield return null;
		_action.SafeInvoke();
	}
}
