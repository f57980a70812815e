/*
 * Spins its object every frame around the given axis, in local space, by speed degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 axis;
    public float speed;

    void Update()
    {
        transform.rotation *= Quaternion.AngleAxis(speed * Time.deltaTime, axis);
    }
}
