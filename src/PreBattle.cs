/*
 * Plays this scene's music clip when the object wakes.
 */
using UnityEngine;

public class PreBattle : MonoBehaviour {

    public AudioClip music;
    void Awake()
    {
        SoundManager.Play(music);

    }
}
