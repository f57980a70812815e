/*
 * Flies a thrown hammer along a ParabolicShoot arc, out and then back, damaging listed cells as it
 * passes them. Shoot resets all state and must run before Update, because Update reads shoot
 * without checking it. Update advances time five times faster than real time and hits every queued
 * target whose progress along the start-to-end line is behind the current fraction. It then swaps
 * start and end for a return leg that carries no attacks. When the return ends it hides the mesh,
 * fires onDone once and deactivates the object after two seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hammer : MonoBehaviour
{
    public Rotator rotator;
    public MeshRenderer meshRenderer;
    public TrailRenderer[] trails;

    float time = 0f;
    System.Action onDone = null;
    ParabolicShoot shoot = null;
    Vector3 previousPos;
    List<PowerUp.HexAttackInfo.Damage> attacks = null;
    int attackIdx = 0;
    bool back = false;

    public void Shoot(ParabolicShoot _shoot, System.Action _onDone, List<PowerUp.HexAttackInfo.Damage> _attacks)
    {
        shoot = _shoot;
        onDone = _onDone;
        time = 0f;
        transform.position = _shoot.GetPos(0f);
        previousPos = _shoot.GetPos(0f);
        attacks = _attacks;
        attackIdx = 0;
        back = false;
        foreach (var trail in trails) trail.enabled = true;
    }

    /// <summary>
    /// Projects pos onto the start-to-end line and divides by that line's length, so start gives 0
    /// and end gives 1. For example, a cell halfway along gives 0.5 whatever its height.
    /// </summary>
    float GetT(Vector3 pos)
    {
        return Vector3.Dot(pos - shoot.start, (shoot.end - shoot.start).normalized) / (shoot.end - shoot.start).magnitude;
    }

    public void Update()
    {
        float endtime = shoot.Endtime();

        time += Time.deltaTime * 5f;
        if (attacks != null) {
            float t = time / endtime;
            // Once t reaches 1, every remaining attack fires in the same frame, so a last frame
            // that overshoots the end still hits all targets.
            while (attackIdx < attacks.Count && (t >= 1f || GetT(attacks[attackIdx].cell.transform.position) < t)) {
                
                var warrior = attacks[attackIdx].cell.GetComponentInChildren<Warrior>();
                if (warrior != null) {
                    warrior.Hit(attacks[attackIdx].damage, () => {});
                    warrior.actionLock.Unlock(false);
                }

                ++attackIdx;
            }
        }
        if (time >= endtime) {
            if (back) {
                rotator.enabled = false;
                meshRenderer.enabled = false;
                onDone.SafeInvoke();
                onDone = null;
                this.DoAfterSeconds(2f, () => {
                    gameObject.SetActive(false);
                    rotator.enabled = true;
                    meshRenderer.enabled = true;
                    foreach (var trail in trails) trail.enabled = false;
                });
            } else {
                var tmp = shoot.start;
                shoot.start = shoot.end;
                shoot.end = tmp;
                shoot.angle = 60f;
                // Null attacks means the return leg damages nothing. back is set after the call
                // because Shoot clears it.
                Shoot(shoot, onDone, null);
                back = true;
            }
        } else {
            transform.position = shoot.GetPos(time);
        }

        if (transform.position != previousPos) {
            transform.rotation = Quaternion.LookRotation(transform.position - previousPos, Vector3.up);
            previousPos = transform.position;
        }
    }
}
