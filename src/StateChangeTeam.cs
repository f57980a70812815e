/*
 * Switches the active side at the end of a turn and stages the next one. Enter takes the team that
 * just played, flips to the other, readies every warrior, and counts down cooldowns for the new
 * side's power-ups. If a side has no warriors left, it goes to stateGameOver with the surviving
 * side's index. Otherwise it restores Human inputs, plays the turn banner and, once the banner has
 * grown and a 1 second pause has passed, moves to stateSelectTroop with the new team.
 */
using DeltaDNA;
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class StateChangeTeam : FSM.State1Param<int> {

	// references
	[HideInInspector] public int currentTeam;
	public AudioClip changeTurnFX;

	public int turn {
		get; private set;
	}

	private string[] turnTexts = { "HUD_PLAYER_TURN", "HUD_ENEMY_TURN" };

	public override void Enter( int _currentTeam ) {
		GameFSM.Instance.ui.endTurnParticles.SetActive(false);
		// Analytics gets StartTurn when the enemy has just played and EndTurn otherwise, both with
		// the round number before any increment below.
		if (_currentTeam == 1) {
			AnalyticsManager.Instance.StartTurn(turn);
		} else {
			AnalyticsManager.Instance.EndTurn(turn);
		}

		// change current team
		SoundManager.Play(changeTurnFX);
		_currentTeam = ( _currentTeam + 1 ) % 2;
		currentTeam = _currentTeam;

		// set all to selectable
		Vector3 focus = Vector3.zero;
		for( int t = 0; t < 2; t++ ) {
			foreach( Warrior warrior in GameFSM.Instance.teams[ t ].warriors ) {
				warrior.SetReady();
				warrior.selector.state = Selector.State.Selectable;
				// Every selector is reset to selectable, but only the side about to play shows its
				// selectors.
				warrior.selector.gameObject.SetActive( t == currentTeam );

				// save position to focus camera later
				if( t == currentTeam ) {
					focus += warrior.transform.position;
				}
				// count down power up cooldown
				foreach( PowerUp p in warrior.powerUps ) {
					p.TurnChanged( currentTeam );
					// Cooldowns fall only on the owning side's turns and stop once below zero: a 2
					// becomes 1, then 0, then -1, and then stays.
					if( warrior.team == currentTeam && p.currentCoolDown >= 0 ) {
						p.currentCoolDown--;
					}
				}
			}
		}

		// if winner
		if( GameFSM.Instance.teams[ 0 ].warriors.Count == 0 ) {
			// Game over receives the winning side's index; a wiped team 0 is checked first.
			fsm.ChangeState( GameFSM.Instance.stateGameOver, 1 );
		} else if( GameFSM.Instance.teams[ 1 ].warriors.Count == 0 ) {
			fsm.ChangeState( GameFSM.Instance.stateGameOver, 0 );
		}
		// else start next turn
		else {

			// force next human turn to always be a player
			for( int t = 0; t < 2; t++ ) {
                GameFSM.Team team = GameFSM.Instance.teams[ t ];
				// A team set back to Human in ChangeAuto keeps its AI component until this point,
				// where a Human one replaces it.
				if( team.input == GameFSM.Team.Input.Human && team.teamInput.GetType() == typeof(AI) ) {
					Object.Destroy( GameFSM.Instance.teams[ t ].teamInput );
					GameFSM.Instance.teams[ t ].teamInput = GameFSM.Instance.gameObject.AddComponent<Human>();
					GameFSM.Instance.teams[ t ].teamInput.team = t;
				}
			}

			//show turn texts
			var ui = GameFSM.Instance.ui;
			ui.turnText.gameObject.SetActive( true );
			ui.turnText.text = LocalizationManager.Instance.GetText( turnTexts[ _currentTeam ] );
			ui.turnText.color = _currentTeam == 0 ? GameFSM.Instance.ui.playerTurnText.color : GameFSM.Instance.ui.AITurnText.color;
			ui.turnText.transform.parent.gameObject.SetActive( true );
			ui.turnText.transform.localScale = Vector3.zero;
			ui.turnText.transform.localPosition = Vector3.zero;
			ui.turnTextBG.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutQuad);
			ui.turnText.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutQuad).OnComplete( () => {
			fsm.DoAfterSeconds(1f, () => {
				ui.turnTextBG.DOScale(Vector3.zero, 0.4f).SetEase(Ease.OutQuad);
				ui.turnText.transform.DOMove(GameFSM.Instance.ui.teams[_currentTeam].teamTitleParticles.transform.position, 0.4f);
				ui.turnText.transform.DOScale(Vector3.one * 0.4f, 0.4f).SetEase(Ease.OutQuad).OnComplete(() => {
					ui.playerTurnText.gameObject.SetActive( _currentTeam == 0 );
					ui.AITurnText.gameObject.SetActive( !ui.playerTurnText.gameObject.activeSelf );
					GameFSM.Instance.ui.teams[_currentTeam].teamTitleParticles.SetActive(true);
					ui.turnText.transform.parent.gameObject.SetActive( false );

					// next round
					if( currentTeam == 0 ) {
						// The round counter advances only when team 0 is about to play, once its
						// banner finishes shrinking, which happens after the change to
						// stateSelectTroop has already been requested.
						turn++;
						GameFSM.Instance.ui.roundText.text = string.Format( "{0}/{1}", turn, WarRobotsBlackboard.Instance.numRounds );
						GameFSM.Instance.ui.roundText.transform.DOPunchScale( GameFSM.Instance.ui.roundText.transform.lossyScale * 10f, 0.4f, 1, 1f );
					}
				});

				// send event
				fsm.ChangeState( GameFSM.Instance.stateSelectTroop, _currentTeam, null );
			} );
			} );
		}
	}
}
