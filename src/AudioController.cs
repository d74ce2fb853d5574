/*
 * Wraps two audio sources: one-shot effects and a single swappable background music track, plus an
 * inspector-filled clip set.
 */
using System;
using UnityEngine;

public class AudioController : MonoBehaviour {
	/// <summary>
	/// Serializable so its clip slots show and can be assigned in the inspector.
	/// </summary>
	[Serializable]
	 public class Library {
		public AudioClip notifAlert;
		public AudioClip bgMusic;
	}
	
	
	public Library lib;
	public AudioSource sfxPlayer;
	public AudioSource bgMusicPlayer;

	public void playSfx(AudioClip clip){
		// PlayOneShot lets overlapping effects play together instead of cutting each other off.
		sfxPlayer.PlayOneShot(clip);
	}
	
	public void changeMusic(AudioClip clip){
		// Stopping before swapping the clip makes the new track start from the beginning.
		bgMusicPlayer.Stop();
		bgMusicPlayer.clip = clip;
		bgMusicPlayer.Play();
	}
	
	public void stopMusic(){
		bgMusicPlayer.Stop();
	}
	
	public void stopAllSounds(){
		sfxPlayer.Stop();
		bgMusicPlayer.Stop();
	}
}
