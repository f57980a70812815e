using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

[Serializable]
public class StateSelectTroop : FSM.State2Params<int, Warrior> 
{
	private int team;
	public LockCounter turnEndLock = new LockCounter();
	public AudioClip selectMoveFX;
	public AudioClip selectMoveConfirmFX;
	private bool forceTurnEnd = false;
	private Warrior lastSelectedWarrior;

	override public void Enter(int _team, Warrior _warrior)
	{
		team = _team;
		forceTurnEnd = false;

		foreach (Selector current in GameObject.FindObjectsOfType<Selector>()) 
		{
			if( current.state == Selector.State.Selected)
			{
				current.state = Selector.State.Selectable;
			}
		}

		turnEndLock.OnUnlocked += OnTurnEndUnlocked;
		GameFSM.Instance.OnWarriorKilled += OnWarriorKilled;

		if(GameFSM.Instance.teams[team].teamInput != null)
		{
			GameFSM.Instance.teams[team].teamInput.OnTurnStart();
		}
	}
	
	override public void Exit()
	{
		turnEndLock.OnUnlocked -= OnTurnEndUnlocked;

		// Check if game is not being destroyed
		if(GameFSM.Instance != null) 
		{
			ClearSelection(true);

			GameFSM.Instance.OnWarriorKilled -= OnWarriorKilled;

			if(GameFSM.Instance.teams[team].teamInput != null)
			{
				GameFSM.Instance.teams[team].teamInput.OnTurnEnd();
			}
		}
	}

	public Warrior selectedWarrior{get; private set;}
	public PowerUp selectedPowerUp{get; private set;}

	public void OnButtonClick(string id, UIButtonClick _button)
	{
		// Touched a grid element instead of function button
		if(id == "grid")
		{
			HexCell touchedCell = GameFSM.Instance.hexGrid.GetCell(Camera.main, Input.mousePosition);

			if(touchedCell != null)
			{
				Warrior touchedWarrior = touchedCell.GetComponentInChildren<Warrior>();
				if(touchedWarrior != null && touchedWarrior.IsDone)
				{
					touchedWarrior = null;
				}

				// Warrior is selected, and the cell is in the power-up range
				if(touchedCell.color == HexCell.CellColor.PowerUpRange)
				{
					// Clear range indicators (cells may be shuffled, because of the movement plus the powerup range)
					GameFSM.Instance.ClearSelection(false);
					SelectPowerUpRangeCells(selectedPowerUp, false);

					// Show new attackable selection
					PowerUp.HexAttackInfo attackInfo = selectedPowerUp.GetAttackInfo(GameFSM.Instance.hexGrid, selectedWarrior, 
						GameFSM.Instance.hexGrid.GetCell(GameFSM.Instance.antenna.transform.position), touchedCell, true);
					SelectAttackableCell(selectedWarrior, GameFSM.Instance.hexGrid.GetCell(GameFSM.Instance.antenna.transform.position), 
						touchedCell, selectedPowerUp, attackInfo, true);

					GameFSM.Instance.hexGrid.RefreshMesh(false);

					// Move selector
					selectedWarrior.selector.transform.position = touchedCell.transform.position;

					SoundManager.Play(selectMoveFX);
				}
				// Warrior is selected, and the cell is attackable
				else if(touchedCell.color == HexCell.CellColor.Attackable)
				{
					// A reference is needed, because AttackAndFinalizeAction may be blocked while the animation is playing
					Warrior warrior = selectedWarrior;
					PowerUp powerUp = selectedPowerUp;

					// If selected target is not the current warrior's cell, move warrior to the target and then attack
					if(GameFSM.Instance.antenna.transform.position != selectedWarrior.transform.position)
					{
						turnEndLock.Lock();

						// Random confirmation voice
						if(UnityEngine.Random.value < 0.5f) SoundManager.Play(warrior.orderConfirmedVO);

						MoveWarrior(warrior, selectedWarrior.GetCell(), GameFSM.Instance.hexGrid.GetCell(GameFSM.Instance.antenna.transform.position), () => 
						{
							Attack(warrior, powerUp, touchedCell, () =>
							{
								OnWarriorActionEnd(warrior);
								turnEndLock.Unlock();
							});
						});
					}
					else
					{
						turnEndLock.Lock();

						// Random confirmation voice
						if(UnityEngine.Random.value < 0.5f) SoundManager.Play(warrior.orderConfirmedVO);

						Attack(warrior, powerUp, touchedCell, () =>
						{
							OnWarriorActionEnd(warrior);
							turnEndLock.Unlock();
						});
					}

					ClearSelection(true);
				}
				// Warrior is selected, and the cell is movable
				else if(touchedCell.color == HexCell.CellColor.Movable)
				{
                    // Second click on same cell -> Confirm movement action
					if(GameFSM.Instance.hexGrid.GetCell(selectedWarrior.selector.transform.position) == touchedCell)
                	{
						Warrior warrior = selectedWarrior;

						if(touchedCell != warrior.GetCell()) 
	                    {
							turnEndLock.Lock();

							SoundManager.Play(selectMoveConfirmFX);
							
		                    // Random confirmation voice
							if(UnityEngine.Random.value < 0.5f) SoundManager.Play(warrior.orderConfirmedVO);

		                    MoveWarrior(selectedWarrior, selectedWarrior.GetCell(), touchedCell, () => 
								{
									OnWarriorActionEnd(warrior);

									turnEndLock.Unlock();
								});

		                    ClearSelection(true);
	                    }
                    }
                    else
                    {
                        GameFSM.Instance.ClearSelection(false);

                        // Move warrior while keeping same hierarchy
                        selectedWarrior.transform.parent = selectedWarrior.GetCell().transform;

                        // Activate path renderer and adapt it to the path
                        HexCell[] path = GameFSM.Instance.hexGrid.GetPath(selectedWarrior.GetCell(), touchedCell, 
							new HexGrid.MovementCellValidator(selectedWarrior.jump));
                        Vector3[] pathPositions = new Vector3[path.Length];

                        for(int i = 0; i < path.Length; i++)
                        {
                            // Path renderer is set a little above the image path
                            pathPositions[i] = (path[i].transform.position + Vector3.up * 1.5f * 0.5f);
                        }

                        GameFSM.Instance.antenna.transform.position = path[path.Length - 1].transform.position;
                        GameFSM.Instance.antenna.SetActive(!selectedWarrior.attackDone && touchedCell != selectedWarrior.GetCell());

						UpdateDangerIcons(true);

                        GameFSM.Instance.pathRenderer.gameObject.SetActive(true);
                        GameFSM.Instance.pathRenderer.positionCount = pathPositions.Length;
                        GameFSM.Instance.pathRenderer.SetPositions(pathPositions);

                        // Move warrior back to the grid cell, but without replacing the path renderer
                        selectedWarrior.transform.parent = touchedCell.transform;
                        selectedWarrior.selector.transform.position = touchedCell.transform.position;

                        RefreshPowerUpButtons(selectedWarrior);

                        SelectMovableCells(selectedWarrior, false);
						SelectAttackableCells(selectedWarrior, touchedCell, selectedPowerUp);

						GameFSM.Instance.hexGrid.RefreshMesh(false);

						SoundManager.Play(selectMoveFX);
                    }
				}
				// Check if touched warrior is selectable
				else if(touchedWarrior != null)
				{
					SelectWarrior(touchedWarrior);
				}
			}
		}
		else if(id.StartsWith("PowerUp"))
		{
			int touchedIdx = Int32.Parse(string.Empty + id[7]);

			if(GameFSM.Instance.ui.powerUpButtons[touchedIdx].state == PowerUpButton.State.Selected)
			{
				SelectPowerUp(0);
			}
			else
			{
				SelectPowerUp(touchedIdx);
			}
		}
		else if(id == "warrior")
		{
			WarriorThumbnail thumbnail = _button.GetComponentInParent<WarriorThumbnail>();
			Warrior warrior = thumbnail.warrior;

			if(warrior != null && !warrior.IsDone)
			{
				SelectWarrior(warrior);
			}
		}
	}

	public void SelectPowerUp(int _idx)
	{
		GameUI ui = GameFSM.Instance.ui;
		PowerUp powerUp = selectedWarrior.powerUps[_idx];

		// Show movable cells only when powerup range precedes movement (don't need selectMoveCells or dual range cells behaviour)
		bool showMovable = _idx == 0 || powerUp.previewType == PowerUp.PreviewType.SelectRange;

		selectedPowerUp = powerUp;

		// Update button state
		for (int i = 0; i < ui.powerUpButtons.Length; i++) 
		{
			if(i == _idx)
			{
				ui.powerUpButtons[i].state = PowerUpButton.State.Selected;
			}
			else if(ui.powerUpButtons[i].state == PowerUpButton.State.Selected)
			{
				ui.powerUpButtons[i].state = PowerUpButton.State.Selectable;
			}
		}

		// Update selector in case it was moved to show a power up option
		selectedWarrior.selector.transform.position = GameFSM.Instance.hexGrid.GetCell(GameFSM.Instance.antenna.transform.position).transform.position;

		// Refresh selection
		GameFSM.Instance.ClearSelection(false);

		switch (selectedPowerUp.previewType) 
		{
			case PowerUp.PreviewType.AllTargets:
				SelectMovableCells(selectedWarrior, showMovable);
				SelectAttackableCells(selectedWarrior, GameFSM.Instance.hexGrid.GetCell(selectedWarrior.selector.transform.position), selectedPowerUp);
				break;

			case PowerUp.PreviewType.SelectRange:
				SelectPowerUpRangeCells(selectedPowerUp, showMovable);
				break;
		}

		GameFSM.Instance.hexGrid.RefreshMesh(false);
	}

	private void RefreshPowerUpButtons(Warrior _warrior)
	{
		GameUI ui = GameFSM.Instance.ui;

		for (int i = 0; i < ui.powerUpButtons.Length; i++) 
		{
			if(ui.powerUpButtons[i].gameObject.activeSelf)
			{
				if(!_warrior.powerUps[i].Done)
				{
					// Preserves selected powerup
					if (ui.powerUpButtons[i].state != PowerUpButton.State.Selected)
					{
						ui.powerUpButtons[i].state = PowerUpButton.State.Selectable;
					}
				}
				else
				{
					ui.powerUpButtons[i].state = PowerUpButton.State.Disabled;
				}
			}
		}
	}

	public void UpdateDangerIcons(bool _show)
	{
		if(selectedWarrior == null)
		{
			return;
		}

		HexCell currentCell = GameFSM.Instance.hexGrid.GetCell(GameFSM.Instance.antenna.transform.position);

		foreach(Warrior warrior in GameFSM.Instance.teams[selectedWarrior.oppositeTeam].warriors)
		{
			bool showDanger = _show && selectedWarrior.team == team && 
				HexCell.Distance(currentCell, warrior.GetCell()) <= warrior.powerUps[0].range;

			if(_show)
			{
				PowerUp.HexAttackInfo attackInfo = warrior.powerUps[0].GetAttackInfo(GameFSM.Instance.hexGrid, selectedWarrior, 
					currentCell, warrior.GetCell(), false);
				showDanger = showDanger && !attackInfo.fail;
			}

			LifeBarIcons lifeBarIcons = warrior.lifeBar.GetComponent<LifeBarIcons>();
			if(lifeBarIcons != null)
			{
				lifeBarIcons.ShowDangerIcon(showDanger);
			}
		}
	}

	public void ClearSelection(bool _rebuildMesh)
	{
		GameUI ui = GameFSM.Instance.ui;

		if(selectedWarrior != null)
		{
			// Set selector state, unless it's done (weird)
			if(selectedWarrior.selector.state != Selector.State.Done)
			{
				selectedWarrior.selector.state = Selector.State.Selectable;
			}

			// If selected warrior hasn't moved, restore its cell parent
			if(!selectedWarrior.moveDone)
			{
				selectedWarrior.transform.parent = GameFSM.Instance.hexGrid.GetCell(selectedWarrior.transform.position).transform;
			}

			selectedWarrior.selector.transform.localPosition = Vector3.zero;

			if(selectedWarrior.thumbnail != null)
			{
				selectedWarrior.thumbnail.transform.localScale = Vector3.one * 0.9f;
			}
			
			selectedWarrior = null;
			selectedPowerUp = null;

			for (int i = 0; i < ui.powerUpButtons.Length; i++)
			{
				ui.powerUpButtons[i].gameObject.SetActive(false);
			}

			GameFSM.Instance.ui.warriorSelector.gameObject.SetActive(false);
		}

		if(GameFSM.Instance != null) 
		{
			GameFSM.Instance.ClearSelection(_rebuildMesh);

			GameFSM.Instance.pathRenderer.gameObject.SetActive(false);

			GameFSM.Instance.ui.warriorInfo.hideInfo();
		}
	}

	public void SelectMovableCells(Warrior _warrior, bool _animate)
	{
		// Do nothing if warrior already moved
		if(_warrior.moveDone)
		{
			return;
		}

		GameFSM.Instance.selection = GameFSM.Instance.GetMovableCells(_warrior);
		HexCell.CellColor color = (_warrior.team == team) ? HexCell.CellColor.Movable : HexCell.CellColor.EnemyRange;

		// Paint cells and put them into the selection
		foreach(HexCell cell in GameFSM.Instance.selection)
		{
			cell.SetColor(GameFSM.Instance.hexGrid, color, _animate ? 0.1f : 0, HexCell.Distance(_warrior.GetCell(), cell) * 0.05f);
		}
	}

	public void SelectPowerUpRangeCells(PowerUp _powerUp, bool _animate)
	{
		HexCell currentCell = GameFSM.Instance.hexGrid.GetCell(GameFSM.Instance.antenna.transform.position);

		_powerUp.GetRangeCells(GameFSM.Instance.hexGrid, selectedWarrior, currentCell, GameFSM.Instance.selection);

		// Refresh color for range cells
		HexCell.CellColor color = HexCell.CellColor.PowerUpRange;

		// Paint cells and put them into the selection
		foreach(HexCell cell in GameFSM.Instance.selection)
		{
			cell.SetColor(GameFSM.Instance.hexGrid, color, _animate ? 0.1f : 0, HexCell.Distance(currentCell, cell) * 0.05f);
		}
	}

	public void SelectAttackableCells(Warrior _warrior, HexCell _cell, PowerUp _powerUp)
	{
		if(_powerUp == null || _powerUp.Done)
		{
			return;
		}

		HashSet<PowerUp.HexAttackInfo> attackableCells = GameFSM.Instance.GetAttackableCells(_warrior, _cell, _powerUp, true);
		foreach(PowerUp.HexAttackInfo attackInfo in attackableCells)
		{
			SelectAttackableCell(_warrior, _cell, GameFSM.Instance.hexGrid.GetCell(attackInfo.impactEnd), _powerUp, attackInfo, false);
		}
	}

	public void SelectAttackableCell(Warrior _warrior, HexCell _cell, HexCell _target, PowerUp _powerUp, PowerUp.HexAttackInfo attackInfo, bool previewOnZeroDamages)
	{
		if(previewOnZeroDamages || attackInfo.damages.Count > 0)
		{
			_powerUp.DrawAttackPreview(GameFSM.Instance.hexGrid, GameFSM.Instance.shoots, attackInfo);
		}

		if(!attackInfo.fail)
		{
			GameFSM.Instance.selection.Add(_target);

			_target.SetColor(GameFSM.Instance.hexGrid, HexCell.CellColor.Attackable, 0f, 0f);
		}
    }
	
	public void SelectWarrior(Warrior _warrior)
	{
		if(_warrior.actionLock.IsLocked())
		{
			return;
		}

		GameUI ui = GameFSM.Instance.ui;

		// Select sound
		SoundManager.Play(_warrior.team == team ? GameFSM.Instance.ui.allySelectFX : GameFSM.Instance.ui.enemySelectFX);

		// Random select confirmation
		if(_warrior.team == team) 
		{
			if(UnityEngine.Random.value < 0.3f) 
			{
				SoundManager.Play(_warrior.selectionAcknowledgedVO);
			}
		}

		// Clear danger icons for previous selection
		UpdateDangerIcons(false);

		// Get warrior before clearing selection
		Warrior prevSelectedWarrior = selectedWarrior;

		// Clear old selection
		ClearSelection(false);

		// Set new selection to warrior
		selectedWarrior = _warrior;
		lastSelectedWarrior = _warrior;
		_warrior.selector.state = Selector.State.Selected;

		GameFSM.Instance.pathRenderer.gameObject.SetActive(false);
		GameFSM.Instance.antenna.transform.position = _warrior.transform.position;

		// Select cells
		if(_warrior.team != team)
		{
			// Movable cells are highlighted for enemies
			SelectMovableCells(_warrior, prevSelectedWarrior != selectedWarrior);
		}
		else
		{
			for (int i = 0; i < ui.powerUpButtons.Length; i++) 
			{
				if(i >= selectedWarrior.powerUps.Count)
				{
					ui.powerUpButtons[i].gameObject.SetActive(false);
				}
				else
				{
					ui.powerUpButtons[i].gameObject.SetActive(true);
					ui.powerUpButtons[i].GetComponent<PowerUpButton>().Set(selectedWarrior.powerUps[i]);
				}
			}

			RefreshPowerUpButtons(selectedWarrior);

			SelectPowerUp(0);
		}

		GameFSM.Instance.hexGrid.RefreshMesh(false);

		// Show warrior info
		GameFSM.Instance.ui.warriorInfo.showInfo(_warrior);

		UpdateDangerIcons(true);

		// Thumbnail selection visuals
		if(_warrior.thumbnail != null)
		{
			GameFSM.Instance.ui.warriorSelector.gameObject.SetActive(true);
		    GameFSM.Instance.ui.warriorSelector.transform.position = _warrior.thumbnail.transform.position;

			selectedWarrior.thumbnail.transform.localScale = Vector3.one;
		}

		GameFSM.Instance.DoOnNextFrame(() => {

			GameFSM.Instance.MoveCameraIfOutsideViewport(_warrior.transform.position, 1f, 25f);

		});
	}

	private IEnumerator MoveWarriorCorroutine(Warrior _warrior, HexCell _start, HexCell _end, Action _onDone)
	{
		// Wait for last warrior's action to end
		while(_warrior.actionLock.IsLocked())
		{
			yield return null;
		}

		_warrior.actionLock.Lock();

		// Paranoid checks (done in the selection code)
		_warrior.moveDone = true;
		_warrior.transform.parent = _start.transform;

		HexCell[] path = GameFSM.Instance.hexGrid.GetPath(_start, _end, new HexGrid.MovementCellValidator(_warrior.jump));
		Sequence moveSeq = DOTween.Sequence();

		for(int i = 1; i < path.Length; i++)
		{
			// Grab the transform at the time of calling (it will be fired some cycles later)
			Transform cellTransform = path[i].transform;

			// Move to next cell (skip the first one, because it's the starting cell)
			moveSeq.Append(_warrior.transform.DOMove(cellTransform.position, _warrior.speed).SetEase(Ease.Linear).OnStart(() =>
			{
               	// Look at next position while the previous is still tweening
               	_warrior.transform.DOLookAt(cellTransform.position, 0.2f, AxisConstraint.Y, Vector3.up);
			})); 
		}
	
		moveSeq.AppendCallback(() => 
		{	
			_warrior.GetComponentInChildren<Animator>().Play("Idle");

			// Reinforce warrior cell state (the move action is invisible to the state)
			_warrior.SetCell(_end);

			_warrior.actionLock.Unlock();

			_onDone.SafeInvoke();
		});

		// Do not play the walking animation
		if(_start != _end)
		{
			_warrior.GetComponentInChildren<Animator>().Play("Walking_Forward");
		}

		_warrior.transform.parent = _end.transform;
		
		moveSeq.Play();
	}

	public void MoveWarrior(Warrior _warrior, HexCell _start, HexCell _end, Action _onDone)
	{	
		GameFSM.Instance.StartCoroutine(MoveWarriorCorroutine(_warrior, _start, _end, _onDone));
	}

	private IEnumerator AttackCorroutine(Warrior _warrior, PowerUp _powerUp, HexCell _cell, Action _onDone)
	{
		while(_warrior.actionLock.IsLocked())
		{
			yield return null;
		}

		_warrior.actionLock.Lock();

		// Calculate attack again (a movement might have been bypassed)
		PowerUp.HexAttackInfo attackInfo = _powerUp.GetAttackInfo(GameFSM.Instance.hexGrid, _warrior, _warrior.GetCell(), _cell, false);

		// Lock warriors around damage area, to avoid death from other sources
		foreach(PowerUp.HexAttackInfo.Damage damage in attackInfo.damages)
		{
			Warrior hitWarrior = damage.cell.GetComponentInChildren<Warrior>();
			if(hitWarrior != null)
			{
				hitWarrior.actionLock.Lock();
			}
		}

		_powerUp.Done = true;

		// Update moveDone for basic attack
		if(_powerUp == _warrior.powerUps[0])
		{
			_warrior.moveDone = true;
		}

		if(_cell.transform.position != _warrior.transform.position)
		{
			_warrior.transform.DOLookAt(_cell.transform.position, 0.2f, AxisConstraint.Y, Vector3.up);
		}

		_powerUp.Execute(GameFSM.Instance.hexGrid, attackInfo, () =>
		{
			_warrior.actionLock.Unlock();

			// When there is no damage, any of the attack callbacks will never be executed
			if(attackInfo.damages.Count == 0)
			{
				_onDone.SafeInvoke();
			}
			// When there is damage, the attack callback will be executed when the first warrior hit is done, or at once if no cell holds one
			else
			{
				Action onDone = _onDone;
				foreach(PowerUp.HexAttackInfo.Damage damage in attackInfo.damages)
				{
					Warrior hitWarrior = damage.cell.GetComponentInChildren<Warrior>();
					if(hitWarrior != null)
					{
						hitWarrior.Hit(damage.damage, onDone);
						onDone = null;
						hitWarrior.actionLock.Unlock();
					}
				}
				onDone.SafeInvoke();
			}
		});
	}

	public void Attack(Warrior _warrior, PowerUp _powerUp, HexCell _cell, Action _onDone)
	{
		// Do nothing if power-up was already used
		if(!_powerUp.Done)
		{
			GameFSM.Instance.StartCoroutine(AttackCorroutine(_warrior, _powerUp, _cell, _onDone));
		}
		else
		{
			_onDone.SafeInvoke();
		}
	}

	private void OnWarriorActionEnd(Warrior _warrior)
	{
		if (_warrior.IsDone) 
		{
			_warrior.selector.state = Selector.State.Done;
		} 
		else if (_warrior == lastSelectedWarrior) 
		{
			SelectWarrior (lastSelectedWarrior);
		}
	}

	public void OnTurnEndUnlocked(LockCounter l)
	{
		if(forceTurnEnd)
		{
			fsm.ChangeState(GameFSM.Instance.statePreTurn, team);
		}
		else
		{
			// Check and execute automatic transition
			bool noEnemies = true;
			foreach(Warrior warrior in GameFSM.Instance.teams[(team + 1) % 2].warriors)
			{
				if(warrior.TotalLife > 0)
				{
					noEnemies = false;
					break;
				}
			}
			if(noEnemies)
			{
				fsm.ChangeState(GameFSM.Instance.statePreTurn, team);
			}
			else
			{
				bool done = true;
				foreach(Warrior warrior in GameFSM.Instance.teams[team].warriors)
				{
					if(!warrior.IsDone)
					{
						done = false;
						break;
					}
				}
				if(done)
				{
					fsm.ChangeState(GameFSM.Instance.statePreTurn, team);
				}
				else
				{
					bool nothingToDo = true;
					foreach(Warrior warrior in GameFSM.Instance.teams[team].warriors)
					{
						if(!warrior.moveDone || !warrior.attackDone && GameFSM.Instance.GetAttackableCells(warrior, warrior.GetCell(), warrior.powerUps[0], false).Count > 0)
						{
							nothingToDo = false;
							break;
						}
					}

					GameFSM.Instance.ui.endTurnParticles.SetActive(nothingToDo);
				}
			}
		}
	}

	public void OnWarriorKilled(int _team, Warrior _warrior)
	{
		// Cancel all context iteractions (may be disabled, becasuse of double action, or something
		if(selectedWarrior != null && !selectedWarrior.IsDone)
		{
			SelectWarrior(selectedWarrior);
		}

		turnEndLock.Lock();
		turnEndLock.Unlock();

		// Change done warriors to done status
		if(_team == 1)
		{
			foreach(Warrior warrior in GameFSM.Instance.teams[0].warriors)
			{
				if(warrior.selector.state != Selector.State.Done && warrior.IsDone)
				{
					warrior.selector.state = Selector.State.Done;
				}
			}
		}
	}

	public void ForceTurnEnd()
	{
		turnEndLock.Lock();
		forceTurnEnd = true;
		turnEndLock.Unlock();
	}
}
