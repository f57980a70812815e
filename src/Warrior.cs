/*
 * Holds one combat unit's stats, team, life, shield and per-turn move and attack flags, and
 * resolves hits on it. Awake fills life from maxLife and sets each PowerUp component's damage from
 * attack. The bars, thumbnail and selector are filled by other code, and lifeBar and shieldBar
 * must be set before SetShield, SetHitPreview or Hit run. Hit and SetHitPreview share ApplyDamage,
 * but the preview works on copies, so only Hit changes state. A lethal Hit removes the warrior
 * from GameFSM at once and destroys the object after its callback has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Warrior : MonoBehaviour {

	public enum WarriorModel { Phoenix, Doc, Hammer, Bomber, Guardian }
	public enum WarriorClass { Assault, Tank, Support, Artillery }

	public WarriorModel model;
	public WarriorClass warriorClass;
	public int maxLife = 100;
	public int attack = 10;
	public int deffense;
	public int movement = 3;
	public int jump = 1;
	public float speed = 0.3f; // seconds per cell walked
	public AudioClip orderConfirmedVO;
	public AudioClip selectionAcknowledgedVO;

	[HideInInspector] public int team;
	[HideInInspector] public int level = 1;
	[HideInInspector] public int shield;
	[HideInInspector] public bool taunt;
	[HideInInspector] public bool moveDone;
	[HideInInspector] public bool attackDone;
	[HideInInspector] public LifeBar lifeBar;
	[HideInInspector] public LifeBar shieldBar;
	[HideInInspector] public WarriorThumbnail thumbnail;
	[HideInInspector] public Selector selector;

	public List<PowerUp> powerUps { get; private set; }
	public LockCounter actionLock { get; private set; }
	public event Action OnShieldFinished;

	int life;
	HexCell cell;

	/// <summary>
	/// This assumes two teams, 0 and 1: team 0 gives 1 and team 1 gives 0.
	/// </summary>
	public int oppositeTeam { get { return ( team + 1 ) % 2; } }
	public int JustLife { get { return life; } }
	/// <summary>
	/// Hit treats the warrior as dead once this is zero or below.
	/// </summary>
	public int TotalLife { get { return life + shield; } }
	public bool IsDone { get { return moveDone && attackDone; } }

	public static GameObject GetIconPrefab( WarriorModel _model ) {
		// For Hammer this loads Icons/Hammer, and Resources.Load gives null when no such asset
		// exists.
		return Resources.Load( "Icons/" + _model ) as GameObject;
	}

	void Awake() {
		life = maxLife;
		actionLock = new LockCounter();
		powerUps = new List<PowerUp>( GetComponents<PowerUp>() );
		foreach( PowerUp p in powerUps ) {
			// PowerUp damage is computed only once, here, so a later change to attack leaves it as
			// it was; with damageMult 2 and attack 10, damage is 20.
			p.damage = p.damageMult * attack;
		}
	}

	public void SetReady() {
		moveDone = false;
		attackDone = false;
	}

	public void SetCell( HexCell _cell ) {
		cell = _cell;
		// SetParent keeps the world position by default, so this reparents the warrior without
		// moving it onto the cell.
		transform.SetParent( _cell.transform );
	}

	public HexCell GetCell() {
		return cell;
	}

	public void AddSelector( GameObject _prefab ) {
		selector = _prefab.InstantiateOnParent( gameObject ).GetComponent<Selector>();
	}

	public void SetShield( int _shield ) {
		shield = _shield;
		shieldBar.gameObject.SetActive( shield > 0 );
		shieldBar.Set( shield );
	}

	// shield absorbs first, then life; negative damage heals up to maxLife
	void ApplyDamage( int _damage, ref int _life, ref int _shield ) {
		// With life 50, shield 10 and damage 30, the shield absorbs 10 and drops to 0, and life
		// drops to 30. Damage of -20 absorbs nothing and raises life by 20, capped at maxLife.
		int absorbed = Mathf.Clamp( _damage, 0, _shield );
		_shield -= absorbed;
		_life = Mathf.Clamp( _life - ( _damage - absorbed ), 0, maxLife );
	}

	void ShowBars( int _life, int _shield ) {
		lifeBar.Set( _life );
		// The shield bar is refreshed only while SetShield or Hit have left it visible.
		if( shieldBar.gameObject.activeSelf ) {
			shieldBar.Set( _shield );
		}
	}

	public void SetHitPreview( int _damage ) {
		// These are copies, so the preview never changes the real life and shield.
		int l = life, s = shield;
		ApplyDamage( _damage, ref l, ref s );
		ShowBars( l, s );
	}

	public void Hit( int _damage, Action _onDone ) {
		int prevShield = shield;
		ApplyDamage( _damage, ref life, ref shield );
		ShowBars( life, shield );
		// This fires only on the hit that takes a positive shield to zero, not on later hits.
		if( prevShield > 0 && shield == 0 ) {
			shieldBar.gameObject.SetActive( false );
			OnShieldFinished.SafeInvoke();
		}

		// The pooled number shows the raw damage, including the part the shield absorbed.
		Damage number = PoolManager.Get<Damage>( Resources.Load( "Particles/Damage" ) as GameObject, transform.position + Vector3.up * 3f, Quaternion.identity );
		number.Set( _damage );

		GameUI ui = GameFSM.Instance.ui;
		Animator animator = GetComponentInChildren<Animator>();
		bool dead = TotalLife <= 0;
		if( _damage > 0 ) {
			ui.damageFeedback.Show( 1f, team == 0 );
		}
		if( dead ) {
			animator.Play( "Death" );
			SoundManager.Play( ui.explosionFX.clips[ UnityEngine.Random.Range( 0, ui.explosionFX.clips.Length ) ] );
			Destroy( Instantiate( ui.particlesDestroy, transform.position, Quaternion.identity ), 5f );
			// The warrior is removed from GameFSM at once, but the object itself is destroyed only
			// after the delay below.
			GameFSM.Instance.RemoveWarrior( team, this );
		} else if( _damage > 0 ) {
			animator.Play( "Hit" );
		}

		// _onDone runs before Destroy, so callers still see the warrior object during the
		// callback.
		this.DoAfterSeconds( dead ? 1.5f : 0.5f, () => {
			_onDone.SafeInvoke();
			if( dead ) {
				Destroy( gameObject );
			}
		});
	}
}
