using UnityEngine;

// On the animated object: the attack and skill clips call Action at the moment the action lands.
public class AnimationEvents : MonoBehaviour {

	public event System.Action<string> OnAction;

	public void Action( string _param ) {
		OnAction.SafeInvoke( _param );
	}
}
