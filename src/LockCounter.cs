/*
 * Counts nested locks. OnUnlocked is raised when the last lock is released, unless that Unlock
 * asks for no notification.
 */
using System;

public class LockCounter {

	private int count;

	public event Action<LockCounter> OnUnlocked;

	public void Lock() {
		count++;
	}

	public void Unlock( bool _notify = true ) {
		count--;
		if( count == 0 && _notify ) {
			OnUnlocked.SafeInvoke( this );
		}
	}

	public bool IsLocked() {
		return count > 0;
	}
}
