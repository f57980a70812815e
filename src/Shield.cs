/*
 * A power-up that targets only the user's own cell and, after a 2-second animation, spawns a
 * forcefield, gives the warrior a shield of shieldLife and listens for the shield to end. While
 * the forcefield exists, each turn change refills the cooldown, so the cooldown starts counting
 * down only after OnShieldFinished destroys it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Shield : PowerUp
{
    public int shieldLife = 100;

    GameObject forcefield;

    public override void DrawAttackPreview(HexGrid _hexGrid, List<GameObject> _shoots, HexAttackInfo attackInfo)
    {
    }
    public override void GetRangeCells(HexGrid _hexgrid, Warrior _warrior, HexCell _cell, HashSet<HexCell> _selection)
    {
        _selection.Add(_cell);
    }
    public override HexAttackInfo GetAttackInfo(HexGrid _hexGrid, Warrior _warrior, HexCell _cell, HexCell _target, bool checkFailsOnZeroDamage)
    {
        HexAttackInfo attackInfo = new HexAttackInfo(_cell.transform.position, _cell.transform.position, false);
        // A zero-damage entry on the user's own cell, so the action always has one affected cell
        // and never fails.
        attackInfo.damages.Add(new HexAttackInfo.Damage(_cell, 0, 0));

        return attackInfo;
    }

    public override void TurnChanged(int team)
    {
        if (forcefield != null)
            currentCoolDown = coolDown;
    }


    /// <summary>
    /// Unsubscribes first, so the handler runs once per shield that is applied.
    /// </summary>
    public void OnShieldFinished()
    {
        Warrior warrior = gameObject.GetComponent<Warrior>();
        warrior.OnShieldFinished -= OnShieldFinished;
        Destroy(forcefield);

        Animator animator = gameObject.GetComponentInChildren<Animator>();

        animator.SetFloat("taunt", 0f);
    }
    /// <summary>
    /// The shield is applied and _onDone is called only after the 2-second delay, while Execute has
    /// already set the cooldown.
    /// </summary>
    public override void DoExecute(HexGrid _hexGrid, HexAttackInfo _attackInfo, Action _onDone)
    {
        gameObject.GetComponentInChildren<Animator>().Play("Skill_Shield");

        MonoBehaviorExtensions.DoAfterSeconds(this, 2f, () =>
        {
            forcefield = (Resources.Load("TauntForcefield") as GameObject).InstantiateOnParent(gameObject);
            Animator animator = gameObject.GetComponentInChildren<Animator>();

            animator.SetFloat("taunt", 1f);

            Warrior warrior = gameObject.GetComponent<Warrior>();
            warrior.SetShield(shieldLife);
            warrior.OnShieldFinished += OnShieldFinished;

            _onDone.SafeInvoke();
        });        
    }
}
