/*
 * Plays random clips from a list on one audio source in a loop, with a random pause between clips,
 * until stopped or an optional play count is passed.
 */
using UnityEngine;
using System.Collections;

public class Audio_Randomiser : MonoBehaviour {
	public AudioSource player;
	public AudioClip[] sounds;
	public int interval = 30;
	public bool playAutomatically;
	public bool play;
	private int limitCounts;
	private int i;
	
	void Start(){
		// With an empty list it returns before the player lookup and auto start.
		if(sounds.Length == 0)
			return;
		if(player == null)
			player = GetComponent<AudioSource>();
		if(playAutomatically)
			begin();
	}
	
	public void begin(int limitIterations = 0){
		limitCounts = limitIterations;
		i = 0;
		// Started by name, so it can be stopped by the same string.
		StartCoroutine("begin_c");
	}
	
	IEnumerator begin_c(){
		play = true;		
		while(play){
			player.clip = sounds[Random.Range(0, sounds.Length)];
			player.Play();
			if(limitCounts != 0){
				i++;
				// The check runs after playing, so limit 2 gives three clips: i reaches 3 on the
				// third.
				if(i > limitCounts)
					end();

			}
			// Clip length is truncated to whole seconds, and the integer range excludes its top:
			// interval 30 adds 30 to 44 seconds.
			yield return new WaitForSeconds((int)player.clip.length + Random.Range(interval, interval + interval/2));
		}
	}
	
	public void end(){
		play = false;
	}
}
