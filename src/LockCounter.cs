/*
 * Counts nested locks. OnUnlocked is raised whenever the last lock is released, whatever Unlock is
 * given: no caller needs the argument to do more.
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
		if( count == 0 ) {
			OnUnlocked.SafeInvoke( this );
		}
	}

	public bool IsLocked() {
		return count > 0;
	}
}
