/*
 * Lets the player play the team: while its turn lasts, every UI button click goes to the troop
 * selection state.
 */
public class Human : TeamInput {

	public override void OnTurnStart() {
		UIButtonClick.onAnyButtonClick -= OnButtonClick;
		UIButtonClick.onAnyButtonClick += OnButtonClick;
	}

	public override void OnTurnEnd() {
		UIButtonClick.onAnyButtonClick -= OnButtonClick;
	}

	private void OnDestroy() {
		OnTurnEnd();
	}

	private void OnButtonClick( string _id, UIButtonClick _button ) {
		GameFSM.Instance.stateSelectTroop.OnButtonClick( _id, _button );
	}
}
