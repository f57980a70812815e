/*
 * A movement-cost power-up that moves the warrior itself along the base parabolic shot. DoExecute
 * reparents the warrior to the destination cell, hides its selector and stores the callback. On
 * the animation event, it assigns the new cell and sets jumping. Update then advances time each
 * frame and places the warrior with shoot.GetPos until Endtime, where it snaps to the end, runs
 * the callback, plays Landing and shows the selector again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Jump : Shoot
{
	private float time;
	private bool jumping;
	private Action onJumpDone;

	public float height = 5.0f;

	//--------------------------------------------------------
	private void Update()
	{
		if (jumping)
		{
			time += Time.deltaTime;

			if (time >= shoot.Endtime())
			{
				transform.position = shoot.end;

				// callback on finish
				onJumpDone.SafeInvoke();

				jumping = false;
				
				gameObject.GetComponentInChildren<Animator>().Play("Landing");

				GetComponent<Warrior>().selector.gameObject.SetActive(true);
			}
			else
			{
				transform.position = shoot.GetPos( time );
			}
		}
	}
	
    //--------------------------------------------------------
	public override float GetHOffset()
	{
		return 0;
	}
	
	//--------------------------------------------------------
	public override PowerUp.Cost GetCost()
	{
		return PowerUp.Cost.Movement;
	}
	
	//--------------------------------------------------------
	public override void GetRangeCells(HexGrid _hexgrid, Warrior _warrior, HexCell _cell, HashSet<HexCell> _selection)
	{
		HashSet<HexCell> cells = new HashSet<HexCell>();
		_hexgrid.GetCells(cells, _cell, range, 1, null);//set walk range to know unwalkable cells
		
		foreach (HexCell cell in cells)
		{
			// Only climbing is limited; a drop of any size is allowed. For example, from height 2
			// a cell at 8 gives 6, which exceeds the default 5, so the cell is excluded.
			int heightDiff = cell.Height - _cell.Height;

			if (heightDiff <= height)
			{
				Warrior other = cell.GetComponentInChildren<Warrior>();
				// Occupied cells cannot be landed on.
				if (other == null)
				{
					_selection.Add(cell);
				}
			}
		}
	}
	
	//--------------------------------------------------------
	public override void DoExecute(HexGrid _hexGrid, PowerUp.HexAttackInfo _attackInfo, Action _onDone)
	{
		Warrior warrior = GetComponent<Warrior>();
	
		AnimationEvents animEvents = gameObject.GetComponentInChildren<AnimationEvents>();//In case the animation event is attached to an animated child object.
		Action<string> doJump = null;
		doJump = (string _action) =>
		{
			animEvents.OnAction -= doJump;
			
			warrior.GetComponentInChildren<Animator>().CrossFade("Flying", 0.5f );
			warrior.SetCell( _hexGrid.GetCell( shoot.end ) );
			
			jumping = true;
		};
		onJumpDone = _onDone;
		animEvents.OnAction += doJump;

		warrior.transform.parent = _hexGrid.GetCell( shoot.end ).transform;
		warrior.selector.gameObject.SetActive(false);

		// Time is reset before the event sets jumping, so Update starts the arc from its
		// beginning.
		time = 0;
		warrior.GetComponentInChildren<Animator>().Play("Jump_To_Fly");//In case the animator is attached in an animated child object.
	}
}
