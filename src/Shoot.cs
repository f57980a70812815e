/*
 * A ranged attack that can travel straight or in an arc. GetAttackInfo raises both ends of the
 * shot, collects enemy warriors within damageRadius of the target, and for straight shots checks
 * the line against the terrain collider so that a blocked shot fails and stops at the hit point.
 * The preview draws either a line or a sampled arc, plus per-cell damage labels when the shot does
 * not fail. DoExecute plays the attack animation and finishes on the next animation action event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(ParabolicShoot))]
public class Shoot : PowerUp
{
    public enum Trajectory { Straight, Parabolic }
    
    public Trajectory trajectory;
    public int damageRadius;

    protected ParabolicShoot shoot;

    /// <summary>
    /// RequireComponent normally adds the ParabolicShoot; if one is added here, its start height is
    /// set to match GetHOffset.
    /// </summary>
    void Awake()
    {
        shoot = GetComponent<ParabolicShoot>();
        if (shoot == null)
        {
            shoot = gameObject.AddComponent<ParabolicShoot>();
            shoot.start.y = 2.25f;
        }
    }
    HexCell GetCoverage(HexGrid _hexgrid, HexCell _cell, HexCell _target)
    {
        return null;
        
    }
    protected override int GetDamage(HexGrid _hexgrid, HexCell _cell, HexCell _target)
    {
        int shootDamage = this.damage;
        // Only straight shots change with height: firing from higher ground uses upperModifier and
        // firing from lower ground uses lowerModifier, floored. For example, 10 damage with a 1.5
        // modifier gives 15. Arcing shots keep the base damage.
        if (trajectory == Trajectory.Straight)
        {
            if (_cell.transform.position.y > _target.transform.position.y)
            {
                shootDamage = Mathf.FloorToInt(shootDamage * WarRobotsBlackboard.Instance.tweaks.upperModifier);
            }
            else if (_cell.transform.position.y < _target.transform.position.y)
            {
                shootDamage = Mathf.FloorToInt(shootDamage * WarRobotsBlackboard.Instance.tweaks.lowerModifier);
            }

            HexCell coverage = GetCoverage(_hexgrid, _cell, _target);

            if (coverage != null)
                shootDamage /= 2;
        }

        return shootDamage;
    }

    public virtual float GetHOffset()
    {
        return 2.25f;
    }

    public override HexAttackInfo GetAttackInfo(HexGrid _hexGrid, Warrior _warrior, HexCell _cell, HexCell _target, bool checkFailsOnZeroDamage)
    {
        Vector3 impactStart = _cell.transform.position + Vector3.up * GetHOffset();
        Vector3 impactEnd = _target.transform.position + Vector3.up * GetHOffset();
        HexAttackInfo attackInfo = new HexAttackInfo(impactStart, impactEnd, false);

        HashSet<HexCell> allTargeteds = new HashSet<HexCell>();
        // Every affected cell gets the damage worked out from the shooter's cell and the aimed
        // target, so height is judged against the centre of the blast and not against each cell.
        _hexGrid.GetCells(allTargeteds, _target, damageRadius, 1, new HexGrid.AttackCellValidator(_warrior.team));

        foreach (HexCell affectedCell in allTargeteds)
        {
            Warrior warriorTarget = affectedCell.GetComponentInChildren<Warrior>();

            if (warriorTarget != null && warriorTarget.team != _warrior.team)
            {
                attackInfo.damages.Add(new HexAttackInfo.Damage(affectedCell, GetDamage(_hexGrid, _cell, _target), warriorTarget.deffense));
            }
        }

        // When nothing is hit and checkFailsOnZeroDamage is false, the line of sight is not
        // checked.
        if (checkFailsOnZeroDamage || attackInfo.damages.Count > 0)// explosion or radius abilities can always use this power. not asking for damage
        {
            if (trajectory == Trajectory.Straight)
            {
                Ray ray = new Ray(impactStart, impactEnd - impactStart); // hitray
                RaycastHit raycastHitInfo;

                // The ray is limited to the shot's length, so terrain beyond the target does not
                // count.
                if (_hexGrid.hexMesh.meshCollider.Raycast(ray, out raycastHitInfo, Vector3.Distance(impactEnd, impactStart)))
                {
                    attackInfo.fail = true;
                    attackInfo.impactEnd = raycastHitInfo.point;
                }
            }
        }
        
        return attackInfo;
    }

    protected virtual ParabolicShoot ConfigureParabolicShoot(HexGrid _hexGrid, HexAttackInfo attackInfo)
    {
        shoot.start = attackInfo.impactStart;
        // The arc ends on the centre of the cell that contains impactEnd, not at the raised impact
        // point.
        shoot.end = _hexGrid.GetCell(attackInfo.impactEnd).transform.position;
        shoot.speed = 6f;

        return shoot;
    }

    protected void DrawTrajectoryPreview(ShootPreview _shootPreview, HexGrid _hexGrid, HexAttackInfo _attackInfo)
    {        
        if (trajectory == Trajectory.Straight)
        {
            _shootPreview.Set(_attackInfo.impactStart, _attackInfo.impactEnd, _attackInfo.fail ? failColor : succesColor, GetCoverage(_hexGrid, _hexGrid.GetCell(_attackInfo.impactStart), _hexGrid.GetCell(_attackInfo.impactEnd)));
        }
        else
        {
            ConfigureParabolicShoot(_hexGrid, _attackInfo);
            _shootPreview.Set(shoot, Color.red);
        }
    }

    public override void DrawAttackPreview(HexGrid _hexGrid, List<GameObject> _shoots, HexAttackInfo attackInfo)
    {   
        GameObject shootPreviewPrefab = Resources.Load("Particles/LineRendererShoot") as GameObject;

        ShootPreview shootPreview = PoolManager.Get<ShootPreview>(shootPreviewPrefab, Vector3.zero, Quaternion.identity);
        DrawTrajectoryPreview(shootPreview, _hexGrid, attackInfo);
        _shoots.Add(shootPreview.gameObject);

        GameObject damagePreviewPrefab = Resources.Load("Particles/DamagePreview") as GameObject;
        

        foreach (var damage in attackInfo.damages)
        {
            if (!attackInfo.fail)
            {
                Vector3 texPos = damage.cell.transform.position;
                DamagePreview dPreview = PoolManager.Get<DamagePreview>(damagePreviewPrefab, texPos, Quaternion.identity);
                // The last argument is the change from the height modifier: for example, attack 15
                // against base damage 10 passes 5.
                dPreview.Set(attackInfo, damage, damage.attack - this.damage);
                _shoots.Add(dPreview.gameObject);
            }
        }
    }

    public override void DoExecute(HexGrid _hexGrid, HexAttackInfo _attackInfo, Action _onDone)
    {
        AnimationEvents animEvents = gameObject.GetComponentInChildren<AnimationEvents>();

        Action<string> hit = null;

        // The handler removes itself before doing anything, so only the first action event after
        // the animation starts spawns the hit effect and calls _onDone.
        hit = (string _action) =>
        {
            animEvents.OnAction -= hit;
            GameObject fxHit = GameFSM.Instance.ui.particlesHit.InstantiateOnParent(_hexGrid.GetCell(_attackInfo.impactEnd).gameObject);
            fxHit.transform.localPosition = Vector3.up * 2.5f;
            Destroy(fxHit, 5f);

            _onDone.SafeInvoke();
        };

        animEvents.OnAction += hit;

        gameObject.GetComponentInChildren<Animator>().Play("Attack");
    }
}
