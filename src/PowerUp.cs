/*
 * Defines the shared base for a warrior's abilities: subclasses build a HexAttackInfo that says
 * where the shot starts and lands, whether it fails and what damage each cell takes, then draw a
 * preview from it and run it. Execute runs the subclass's DoExecute and then starts the cooldown.
 * The Done flag ties the warrior's first power-up to that warrior's per-turn move or attack flags,
 * while any other power-up is limited only by its cooldown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public abstract class PowerUp : MonoBehaviour
{
    public class HexAttackInfo
    {
        /// <summary>
        /// One hit on one cell, with the defense already adjusted for the cell's tile and the
        /// damage reduced by that defense.
        /// </summary>
        public class Damage
        {
            public HexCell cell { get; private set; }
            public int damage { get; private set; }
            public int attack { get; private set; }
            public int deffense { get; private set; }

            /// <summary>
            /// Tile 2 scales defense by the forest modifier and tile 3 by the water modifier, both
            /// floored. The damage is then floor(attack * 10 / (defense + 10)): for example, attack
            /// 20 against defense 10 gives floor(200 / 20) = 10, and defense 0 leaves the attack
            /// unchanged.
            /// </summary>
            public Damage(HexCell _cell, int _damage, int _deffense)
            {
                // attack keeps the raw value so that previews can compare it with the base damage.
                attack = _damage;
                cell = _cell;

                if (cell.Tile == 2)
                    _deffense = Mathf.FloorToInt(_deffense * WarRobotsBlackboard.Instance.tweaks.forestDeffenseModifier);
                else if (cell.Tile == 3)
                    _deffense = Mathf.FloorToInt(_deffense * WarRobotsBlackboard.Instance.tweaks.waterDeffenseModifier);

                deffense = _deffense;
                damage = Mathf.FloorToInt(_damage * 10f / (_deffense + 10));
            }
        }

        /// <summary>
        /// One entry per affected cell; impactEnd may be moved to the point where a blocked shot
        /// hits the terrain.
        /// </summary>
        public List<Damage> damages = new List<Damage>();
        public Vector3 impactStart, impactEnd;
        public bool fail;

        public HexAttackInfo(Vector3 _impactStart, Vector3 _impactEnd, bool _fail)
        {
            impactStart = _impactStart;
            impactEnd = _impactEnd;
            fail = _fail;
        }
    }

    public enum Cost { Movement, Attack }
    public enum PreviewType { AllTargets, SelectRange }
    
    public static Color succesColor = Color.red;
    public static Color failColor = new Color(Color.yellow.r, Color.yellow.g, Color.green.b, .5f);

    public int range;   
    public int damageMult;
    [HideInInspector]
    public int damage;
    public int coolDown;
    [HideInInspector]
    public int currentCoolDown;

    public PreviewType previewType = PreviewType.AllTargets;

    public abstract void DrawAttackPreview(HexGrid _hexGrid, List<GameObject> _shoots, HexAttackInfo attackInfo);
    public abstract HexAttackInfo GetAttackInfo(HexGrid _hexGrid, Warrior _warrior, HexCell _cell, HexCell _target, bool checkFailsOnZeroDamage); 
    public abstract void DoExecute(HexGrid _hexGrid, HexAttackInfo _attackInfo, Action _onDone);

    /// <summary>
    /// The fraction of the cooldown already recovered, from 0 to 1. For example, coolDown 4 and
    /// currentCoolDown 1 give 1 - 1/4 = 0.75. A negative currentCoolDown counts as 0, and a zero
    /// coolDown always reports 1.
    /// </summary>
    public float CoolDownPercent
    {
        get
        {
            if (coolDown == 0)
                return 1f;
            else
                return 1f - Mathf.Max(currentCoolDown, 0) / (float) coolDown;
        }
    }

    public virtual Cost GetCost()
    {
        return Cost.Attack;
    }
    protected virtual int GetDamage(HexGrid _hexgrid, HexCell _cell, HexCell _target)
    {
        return damage;
    }
    /// <summary>
    /// For the warrior's first power-up, Done also becomes true once the turn's move or attack
    /// matching its cost is spent. Setting it marks that flag, and for any other power-up the
    /// setter has no effect.
    /// </summary>
    public bool Done
    {
        get
        {
            Warrior w = GetComponent<Warrior>();
            if (this == w.powerUps[0])
                return ((GetCost() == PowerUp.Cost.Movement && w.moveDone) || (GetCost() == PowerUp.Cost.Attack && w.attackDone) || currentCoolDown > 0);
            else
                return (currentCoolDown > 0);
        }
        set
        {
            Warrior w = GetComponent<Warrior>();
            if (this == w.powerUps[0])
            {
                if (GetCost() == PowerUp.Cost.Movement)
                    w.moveDone = true;
                else
                    w.attackDone = true;
            }
        }
    }
    /// <summary>
    /// By default, collects the cells within range of _cell that pass the attack validator for the
    /// warrior's team.
    /// </summary>
    public virtual void GetRangeCells(HexGrid _hexgrid, Warrior _warrior, HexCell _cell, HashSet<HexCell> _selection)
    {
        _hexgrid.GetCells(_selection, _cell, range, 1, new HexGrid.AttackCellValidator(_warrior.team));
    }
    public virtual void TurnChanged(int team)
    {
        
    }

    /// <summary>
    /// The cooldown is set as soon as DoExecute returns, even when the subclass finishes later
    /// through _onDone.
    /// </summary>
    public void Execute(HexGrid _hexGrid, HexAttackInfo _attackInfo, Action _onDone)
    {
        DoExecute(_hexGrid, _attackInfo, _onDone);
        this.currentCoolDown = this.coolDown;
    }

}
