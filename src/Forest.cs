/*
 * Sets WarriorIn or WarriorOut on this object's or a child's Animator when any collider enters or
 * exits.
 */
using UnityEngine;

public class Forest : MonoBehaviour
{

void OnTriggerEnter(Collider other) {
    Animator a = GetComponentInChildren<Animator>();
    a.SetTrigger ("WarriorIn");
  }

  void OnTriggerExit(Collider other) {
    Animator a = GetComponentInChildren<Animator>();
	a.SetTrigger ("WarriorOut");
  }

}
