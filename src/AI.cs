/*
 * Plays a team's turn by itself. One warrior after another, it weighs every cell the warrior can
 * reach against the targets of its first power-up from there and takes the move and attack that
 * deal most damage (a taunting enemy that can be hit is always the one taken, as GetAttackableCells
 * rules for a single cell); with nothing to hit it walks toward the nearest enemy. Every action
 * runs through the troop selection state under its turn end lock, and the turn ends once all
 * warriors have acted. When the team's input has been set back to Human (auto pressed again), it
 * hands the team back before the next warrior, and the turn goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI : TeamInput {

	public override void OnTurnStart() {
		StartCoroutine( PlayTurn() );
	}

	private IEnumerator PlayTurn() {
		GameFSM game = GameFSM.Instance;
		StateSelectTroop state = game.stateSelectTroop;
		state.turnEndLock.Lock();
		yield return null;

		foreach( Warrior warrior in game.teams[ team ].warriors.ToArray() ) {
			if( game.teams[ team ].input == GameFSM.Team.Input.Human ) {
				HandBack( game );
				yield break;
			}
			List<Warrior> enemies = game.teams[ ( team + 1 ) % 2 ].warriors;
			if( enemies.Count == 0 ) {
				break;
			}
			if( warrior == null || !game.teams[ team ].warriors.Contains( warrior ) || warrior.IsDone ) {
				continue;
			}

			// best move and attack
			HexCell start = warrior.GetCell(), moveTo = start, target = null;
			PowerUp powerUp = warrior.powerUps[ 0 ];
			HashSet<HexCell> movable = game.GetMovableCells( warrior );
			int bestScore = 0;
			bool bestTaunt = false;
			if( !powerUp.Done ) {
				foreach( HexCell cell in movable ) {
					foreach( PowerUp.HexAttackInfo info in game.GetAttackableCells( warrior, cell, powerUp ) ) {
						HexCell end = game.hexGrid.GetCell( info.impactEnd );
						Warrior other = end.GetComponentInChildren<Warrior>();
						bool taunt = other != null && other.team != team && other.taunt;
						int score = 0;
						foreach( PowerUp.HexAttackInfo.Damage damage in info.damages ) {
							Warrior hit = damage.cell.GetComponentInChildren<Warrior>();
							if( hit != null ) {
								score += hit.team != team ? damage.damage : -damage.damage;	// healing allies counts too
							}
						}
						if( taunt && !bestTaunt || taunt == bestTaunt && score > bestScore ) {
							bestTaunt = taunt;
							bestScore = score;
							moveTo = cell;
							target = end;
						}
					}
				}
			}

			// else walk toward the nearest enemy
			if( target == null ) {
				HexCell enemyCell = null;
				foreach( Warrior enemy in enemies ) {
					if( enemyCell == null || HexCell.Distance( start, enemy.GetCell() ) < HexCell.Distance( start, enemyCell ) ) {
						enemyCell = enemy.GetCell();
					}
				}
				foreach( HexCell cell in movable ) {
					if( HexCell.Distance( cell, enemyCell ) < HexCell.Distance( moveTo, enemyCell ) ) {
						moveTo = cell;
					}
				}
			}

			// act and wait for the action to end
			bool done = false;
			Action onDone = () => done = true;
			Action attack = target == null ? onDone : () => state.Attack( warrior, powerUp, target, onDone );
			if( moveTo != start ) {
				state.MoveWarrior( warrior, start, moveTo, attack );
			} else {
				attack();
			}
			while( !done ) {
				yield return null;
			}
			if( warrior != null && warrior.IsDone ) {
				warrior.selector.state = Selector.State.Done;
			}
		}

		// the turn is marked to end while the lock is held, so that it ends once, on the release
		state.ForceTurnEnd();
		state.turnEndLock.Unlock();
	}

	// a Human input takes the team back at once, and the lock is released without ending the turn
	private void HandBack( GameFSM _game ) {
		GameFSM.Team t = _game.teams[ team ];
		Destroy( this );
		t.teamInput = gameObject.AddComponent<Human>();
		t.teamInput.team = team;
		t.teamInput.OnTurnStart();
		_game.stateSelectTroop.turnEndLock.Unlock();
	}
}
