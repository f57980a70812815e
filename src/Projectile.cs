/*
 * Moves a fired object along a ParabolicShoot path, facing the way it travels, and when the path
 * ends it hides itself, spawns a pooled explosion at the end point and calls the completion
 * callback.
 */
using System;
using UnityEngine;


public class Projectile : MonoBehaviour
{

    public GameObject explosionPrefab;
	
	private float time;
	private Action onDone;

	private ParabolicShoot shoot;
	private Vector3 previousPos;

    /// <summary>
    /// Must be called before the first Update, which reads the path. It also resets the travel
    /// clock.
    /// </summary>
    public void Shoot(ParabolicShoot _shoot, Action _onDone)
    {
        shoot = _shoot;
        onDone = _onDone;
        time = 0f;

        previousPos = _shoot.GetPos(0f);
    }

	public void Update()
	{
		// Path time runs five times faster than real time.
		time += Time.deltaTime * 5f;
		float endtime = shoot.Endtime();

		if (time >= endtime)
		{
            gameObject.SetActive(false);
            if (explosionPrefab != null)
                PoolManager.Get(explosionPrefab, shoot.end, explosionPrefab.transform.rotation);
            
            onDone.SafeInvoke();
            onDone = null;
		}
		else
		{
			transform.position = shoot.GetPos(time);
		}

		// Rotation follows the last step's direction and is skipped when the object did not move,
		// since a zero vector has no direction.
		if (transform.position != previousPos)
		{
			transform.rotation = Quaternion.LookRotation(transform.position - previousPos, Vector3.up);
			previousPos = transform.position;
		}
	}
}
