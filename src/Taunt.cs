/*
 * A self-targeted power-up that, after a 2-second animation, spawns a forcefield, sets the
 * warrior's taunt flag and starts a three-turn count. TurnChanged decreases the count only on the
 * owner's team turns, and at zero it removes the forcefield, clears taunt and returns the animator
 * to idle. The target cell gets a zero-damage entry, so the attack never fails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Taunt : PowerUp
{
    GameObject forcefield;
    /// <summary>
    /// Remaining owner turns of taunt; zero means no taunt is active.
    /// </summary>
    int turns;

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
        attackInfo.damages.Add(new HexAttackInfo.Damage(_cell, 0, 0));

        return attackInfo;
    }

    public override void TurnChanged(int team)
    {
        // Other teams' turn changes are ignored, so three turns means three of the owner's own
        // turn changes.
        if (turns > 0)
        {
            Warrior myOwner = GetComponent<Warrior>();
            if (team == myOwner.team)
            {
                turns--;
                if (turns == 0)
                {
                    Destroy(forcefield);
                    GetComponent<Warrior>().taunt = false;

                    Animator animator = gameObject.GetComponentInChildren<Animator>();

                    animator.SetFloat("taunt", 0f);
                    animator.Play("Idle");
                }
            }
        }
    }

    public override void DoExecute(HexGrid _hexGrid, HexAttackInfo _attackInfo, Action _onDone)
    {
        gameObject.GetComponentInChildren<Animator>().Play("Skill_Shield");

        // turns is set only when the delayed callback runs, so a turn change within those 2
        // seconds still sees the old count.
        MonoBehaviorExtensions.DoAfterSeconds(this, 2f, () =>
        {
            turns = 3;
            forcefield = (Resources.Load("TauntForcefield") as GameObject).InstantiateOnParent(gameObject);
            GetComponent<Warrior>().taunt = true;
            Animator animator = gameObject.GetComponentInChildren<Animator>();

            animator.SetFloat("taunt", 1f);
            
            _onDone.SafeInvoke();
        });

        
    }
}
