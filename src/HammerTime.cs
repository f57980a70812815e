/*
 * A power-up that throws a hammer in a straight line. The line continues past the chosen target as
 * far as the power-up's range allows. GetAttackInfo casts along that line, collecting enemy
 * warriors as damage entries until any other collider stops the throw. On execution, the held
 * hammer mesh is hidden while a pooled Hammer projectile carries the damage list along a parabolic
 * shot. When it lands, the mesh reappears and the catch animation plays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HammerTime : Shoot
{
	private GameObject hammer;

	//--------------------------------------------------------
	public void Start()
	{
		// Includes inactive children; if several meshes are named Hammer01, the last one found is
		// kept.
		List<SkinnedMeshRenderer> meshes = new List<SkinnedMeshRenderer>(GetComponentsInChildren<SkinnedMeshRenderer>(true));
		foreach (SkinnedMeshRenderer mesh in meshes)
		{
			if (mesh.gameObject.name == "Hammer01")
			{
				hammer = mesh.gameObject;
			}
		}
	}
	
	//--------------------------------------------------------
	public override PowerUp.HexAttackInfo GetAttackInfo(HexGrid _hexGrid, Warrior _warrior, HexCell _cell, HexCell _target, bool _checkFailsOnZeroDamage)
	{
		Vector3 startPos = _cell.transform.position + Vector3.up * GetHOffset();
		Vector3 endPos = _target.transform.position + Vector3.up * GetHOffset();
		
		int distance = HexCell.Distance(_cell, _target);
		
		Vector3 finalEndPos = endPos;
		// Extends the line in steps of one hex-distance fraction up to range, keeping the last
		// step that lands on a cell. For example, with distance 2 and range 4, it tests 1×, 1.5×
		// and 2× the start-to-target vector.
		for (int i = distance; i <= range; i ++)
		{
			Vector3 point = startPos + ((endPos - startPos) / distance) * i;
			if (_hexGrid.GetCell(point) != null)
			{
				finalEndPos = point;
			}
		}
		endPos = finalEndPos;

		PowerUp.HexAttackInfo attackInfo = new PowerUp.HexAttackInfo(startPos, endPos, false);

		Ray ray = new Ray(startPos, endPos - startPos);
		RaycastHit[] hits = Physics.RaycastAll(ray, (endPos - startPos).magnitude);

		// RaycastAll does not return hits in order, so they are sorted nearest first; this makes
		// the first blocking collider the one that ends the throw.
		Array.Sort(hits, (RaycastHit a, RaycastHit b) =>
		{
			return a.distance.CompareTo(b.distance);
		});


		foreach (RaycastHit hit in hits)
		{
			Warrior warrior = hit.collider.GetComponent<Warrior>();
			if (warrior != null)
			{
				// Allied warriors neither take damage nor stop the hammer, so it passes through
				// them.
				if (warrior.team != _warrior.team)
				{
					attackInfo.damages.Add(new PowerUp.HexAttackInfo.Damage(_hexGrid.GetCell(warrior.transform.position), damage, warrior.deffense));
				}
			}
			else 
			{
				// Any collider without a Warrior is treated as an obstacle. The impact is moved to
				// the hit point, and enemies beyond it are ignored.
				attackInfo.impactEnd = hit.point;
				break;
			}
		}
		
		return attackInfo;
	}
	
	//--------------------------------------------------------
	public override void DrawAttackPreview(HexGrid _hexGrid, List<GameObject> _shoots, PowerUp.HexAttackInfo attackInfo)
	{
		base.DrawAttackPreview(_hexGrid, _shoots, attackInfo);

		// start cell already draw by base function
		HexCell startCell = _hexGrid.GetCell(attackInfo.impactStart);

		foreach (PowerUp.HexAttackInfo.Damage damage in attackInfo.damages)
		{
			// Every damaged cell gets a red marker except the start cell, which the existing
			// comment covers.
			if (damage.cell != startCell)
			{
				_shoots.Add(PoolManager.Get(_hexGrid.redCellPrefab, damage.cell.transform.position, Quaternion.identity));
			}
		}
	}
	
	//--------------------------------------------------------
	public override void DoExecute(HexGrid _hexGrid, PowerUp.HexAttackInfo _attackInfo, Action _onDone)
	{
		AnimationEvents animEvents = gameObject.GetComponentInChildren<AnimationEvents>();//In case the animation event is attached to an animated child object.
		Action<string> doShoot = null;
		doShoot = (string _action) =>
		{
			animEvents.OnAction -= doShoot;
			
			// The mesh in the hand is hidden while the thrown copy is in flight.
			hammer.SetActive(false);
			
			GameObject proPrefab = Resources.Load("Hammer") as GameObject;
			Hammer projectile = PoolManager.Get<Hammer>(proPrefab, Vector3.zero, Quaternion.identity);
			
			// On landing, the mesh returns, _onDone runs, and only then does the catch animation
			// play.
			projectile.Shoot(ConfigureParabolicShoot(_hexGrid, _attackInfo), () =>
			                 {
				hammer.SetActive(true);
				_onDone.Invoke();
				gameObject.GetComponentInChildren<Animator>().Play("Capture_Hammer");
			}, _attackInfo.damages);
			
			// The projectile keeps the original damage list, and the attack info is left holding a
			// fresh empty one.
			_attackInfo.damages = new List<PowerUp.HexAttackInfo.Damage>();
		};
		animEvents.OnAction += doShoot;
		
		gameObject.GetComponentInChildren<Animator>().Play("Skill_Hammer");//In case the animator is attached in an animated child object.
	}

	//--------------------------------------------------------
	protected override ParabolicShoot ConfigureParabolicShoot(HexGrid _hexGrid, PowerUp.HexAttackInfo attackInfo)
	{
		shoot.start = attackInfo.impactStart;
		shoot.end = attackInfo.impactEnd;
		shoot.speed = 6f;
		
		// The angle is the elevation between the straight start-to-end vector and its horizontal
		// projection. For example, from (0,0,0) to (3,3,0) the projection is (3,0,0), giving 45°.
		// Vector3.Angle is unsigned, so a downward throw also yields a positive angle.
		shoot.angle = Vector3.Angle (shoot.end - shoot.start, new Vector3 (shoot.end.x, shoot.start.y, shoot.end.z) - shoot.start);
		
		return shoot;
	}
}
