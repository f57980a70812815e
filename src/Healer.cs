/*
 * A healing power-up whose selectable cells are those of teammates below full life and within
 * range. GetAttackInfo records an entry only when the target cell holds a teammate. The preview
 * shows one DamagePreview marker per entry unless the attack failed. Execution waits for the
 * animation event and moves a nanobot particle effect from healer to target over one second. It
 * then spawns a heal effect above the target cell and signals completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Healer : PowerUp
{

	//--------------------------------------------------------
	public override void DrawAttackPreview(HexGrid _hexGrid, List<GameObject> _shoots, PowerUp.HexAttackInfo attackInfo)
	{
		GameObject damagePreview = Resources.Load("Particles/DamagePreview") as GameObject;
		
		foreach (PowerUp.HexAttackInfo.Damage damage in attackInfo.damages)
		{
			// The fail check is inside the loop, so a failed attack shows no markers at all.
			if (attackInfo.fail == false)
			{
				DamagePreview preview = PoolManager.Get<DamagePreview>(damagePreview, damage.cell.transform.position, Quaternion.identity);
				preview.Set(attackInfo, damage);
				_shoots.Add(preview.gameObject);
			}
		}
	}
	
	//--------------------------------------------------------
	public override PowerUp.HexAttackInfo GetAttackInfo(HexGrid _hexGrid, Warrior _warrior, HexCell _cell, HexCell _target, bool checkFailsOnZeroDamage)
	{
		PowerUp.HexAttackInfo attackInfo = new PowerUp.HexAttackInfo(_cell.transform.position, _target.transform.position, false);

		Warrior target = _target.GetComponentInChildren<Warrior>();
		if (target != null && target.team == _warrior.team)
		{
			// The heal reuses the Damage record, carrying this power-up's damage value and the
			// target's defence.
			attackInfo.damages.Add(new PowerUp.HexAttackInfo.Damage(_target, damage, target.deffense));
		}

		return attackInfo;
	}
	
	//--------------------------------------------------------
	public override void GetRangeCells(HexGrid _hexgrid, Warrior _warrior, HexCell _cell, HashSet<HexCell> _selection)
	{
		foreach (Warrior warrior in GameFSM.Instance.teams[_warrior.team].warriors)
		{
			HexCell cell = warrior.GetComponentInParent<HexCell>();
			// Full-life teammates are never offered. The user is in its own team list, so at
			// distance 0 it can target itself when hurt.
			if (warrior.JustLife < warrior.maxLife)
			{
				if (HexCell.Distance(_cell, cell) <= range)
				{
					_selection.Add(cell);
				}
			}
		}
	}
	
	//--------------------------------------------------------
	public override void DoExecute(HexGrid _hexGrid, PowerUp.HexAttackInfo _attackInfo, Action _onDone)
	{
		AnimationEvents animEvents = gameObject.GetComponentInChildren<AnimationEvents>();//In case the animation event is attached to an animated child object.
		Action<string> hit = null;
		hit = (string _action) =>
		{
			animEvents.OnAction -= hit;

			// The particle object is instantiated rather than pooled, so it is destroyed 2.5
			// seconds after Stop, giving live particles time before removal.
			ParticleSystem nanobotsParticles = Instantiate(Resources.Load("Particles/Particle_NanoBots_Doc") as GameObject).GetComponent<ParticleSystem>();
		
			nanobotsParticles.transform.position = _attackInfo.impactStart;
			nanobotsParticles.transform.DOMove(_attackInfo.impactEnd, 1.0f).OnComplete(()  =>
			{
				nanobotsParticles.Stop ();
				Destroy(nanobotsParticles.gameObject, 2.5f);

				Transform targetTransform = _hexGrid.GetCell(_attackInfo.impactEnd).transform;
				GameObject goHealPT = Instantiate(Resources.Load ("Particles/Particle_Health") as GameObject);
				// The heal effect sits 1.5 units above the target cell.
				goHealPT.transform.position = targetTransform.transform.position + Vector3.up * 1.5f;


				// Completion fires when the nanobots arrive, not when the heal effect finishes.
				_onDone.SafeInvoke ();
			});
		};
		animEvents.OnAction += hit; 
		
		gameObject.GetComponentInChildren<Animator>().Play("Skill_Heal");//In case the animator is attached in an animated child object.
	}

}
