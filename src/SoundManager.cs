/*
 * Plays sound effects on one AudioSource of its own, made on first use and kept across scenes.
 * Volume is the effects volume kept in PlayerPrefs "FxVolume" (1 when never set).
 */
using System;
using UnityEngine;

public static class SoundManager {

	[Serializable]
	public class SoundSet {
		public AudioClip[] clips;
	}

	private static AudioSource source;

	public static float Volume {
		get { return PlayerPrefs.GetFloat( "FxVolume", 1f ); }
		set {
			PlayerPrefs.SetFloat( "FxVolume", value );
			if( source != null ) {
				source.volume = value;
			}
		}
	}

	public static void Play( AudioClip _clip ) {
		if( _clip == null ) {
			return;
		}
		if( source == null ) {
			GameObject go = new GameObject( "SoundManager" );
			UnityEngine.Object.DontDestroyOnLoad( go );
			source = go.AddComponent<AudioSource>();
		}
		source.volume = Volume;
		source.PlayOneShot( _clip );
	}
}
