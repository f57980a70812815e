/*
 * Loops one music clip on an AudioSource of its own, made on first use and kept across scenes, so
 * the music goes on through scene loads. Volume is kept in PlayerPrefs "MusicVolume" (1 when never
 * set).
 */
using UnityEngine;

public static class MusicManager {

	private static AudioSource source;

	public static float Volume {
		get { return PlayerPrefs.GetFloat( "MusicVolume", 1f ); }
		set {
			PlayerPrefs.SetFloat( "MusicVolume", value );
			if( source != null ) {
				source.volume = value;
			}
		}
	}

	public static void Play( AudioClip _clip ) {
		if( source == null ) {
			GameObject go = new GameObject( "MusicManager" );
			Object.DontDestroyOnLoad( go );
			source = go.AddComponent<AudioSource>();
			source.loop = true;
		}
		source.volume = Volume;
		if( source.clip != _clip ) {
			source.clip = _clip;
			source.Play();
		}
	}
}
