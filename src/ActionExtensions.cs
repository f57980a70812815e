/*
 * SafeInvoke calls a delegate only when it holds something, so callers need no null checks.
 */
using System;

public static class ActionExtensions {

	public static void SafeInvoke( this Action _action ) {
		if( _action != null ) {
			_action();
		}
	}

	public static void SafeInvoke<T>( this Action<T> _action, T _param ) {
		if( _action != null ) {
			_action( _param );
		}
	}

	public static void SafeInvoke<T1, T2>( this Action<T1, T2> _action, T1 _param1, T2 _param2 ) {
		if( _action != null ) {
			_action( _param1, _param2 );
		}
	}

	public static void SafeInvoke<T1, T2, T3>( this Action<T1, T2, T3> _action, T1 _param1, T2 _param2, T3 _param3 ) {
		if( _action != null ) {
			_action( _param1, _param2, _param3 );
		}
	}
}
