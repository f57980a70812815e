/*
 * Barrage is a Shoot power-up that extends the base preview by also marking the ring of cells
 * around the impact point. Its firing waits for the character's animation to signal release, then
 * launches a pooled bullet along the arc from ConfigureParabolicShoot; the caller's callback is
 * handed to that projectile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Barrage : Shoot
{
	//--------------------------------------------------------
	public override void DrawAttackPreview(HexGrid _hexGrid, List<GameObject> _shoots, PowerUp.HexAttackInfo attackInfo)
	{
		base.DrawAttackPreview(_hexGrid, _shoots, attackInfo);

		HexCell impactCell = _hexGrid.GetCell(attackInfo.impactEnd);
		// Checks the six directions around the impact hex; a direction with no cell returns null
		// and gets no red marker.
		for (int i = 0; i < 6; i++)
		{
			HexCell cell = _hexGrid.GetCell(impactCell, i);
			if (cell != null)
			{
				_shoots.Add(PoolManager.Get(_hexGrid.redCellPrefab, cell.transform.position, Quaternion.identity));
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
			// The handler unsubscribes itself first, so any later action event from the same
			// animation does not launch a second bullet.
			animEvents.OnAction -= doShoot;
			
			GameObject proPrefab = Resources.Load("Bullet") as GameObject;
			Projectile projectile = PoolManager.Get<Projectile>(proPrefab, Vector3.zero, Quaternion.identity);
			
			projectile.Shoot(ConfigureParabolicShoot(_hexGrid, _attackInfo), _onDone);
		};
		animEvents.OnAction += doShoot;

		gameObject.GetComponentInChildren<Animator>().Play("Skill_Barrage");//In case the animator is attached in an animated child object.
	}
}
