/*
 * Holds inspector-assigned audio sources and clips for bikes, police, music and effects; it has no
 * logic of its own.
 */
using UnityEngine;

public class AudioLibrary : MonoBehaviour {
	public AudioSource Police;
	public AudioSource random;
	public AudioSource bikeAudio;
	public AudioSource bikeAudioOtherSingleTon;
	public AudioSource BgSound;
	public AudioSource SFX;
	
	public AudioClip[] bike1Clips;
	public AudioClip[] bike2Clips;
	public AudioClip[] bike3Clips;
	
	public AudioClip bikeCrash;
	public AudioClip bikeNitro;
	public AudioClip backGroundMusicGarage;
	public AudioClip inGame;
	public AudioClip inGameLoop;
	public AudioClip selectionSound;

}
