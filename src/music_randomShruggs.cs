/*
 * Plays a random clip from sounds, waits its length plus a random pause, and repeats while play is
 * true. begin can cap the number of plays, and end stops the loop after the current wait.
 */
using UnityEngine;
using System.Collections;

public class music_randomShruggs : MonoBehaviour {


	public AudioSource player;
	public AudioClip[] sounds;
	public int interval=30;
	public bool playAutomatically;
	public bool play;

	int limitCounts;
	int i;
	void Start () {
		if(playAutomatically){
			begin();
		}
	}

	public void begin(int limitIterations=0){
		limitCounts = limitIterations;
		i=0;
		StartCoroutine("begin_c");
	}

	IEnumerator begin_c(){
		play = true;
		while(play){
			player.clip =sounds[Random.Range(0,sounds.Length)];
			player.Play();

			if(limitCounts != 0){
				i+=1;
				// With limitIterations 2, end is called on the third play, so three clips play
				// before the loop exits; 0 means no limit.
				if(i > limitCounts){
					end();
				}
			}
			
			// The integer Random.Range excludes its upper bound, so with interval 30 the pause is
			// 30 to 44 seconds, and the total is truncated to whole seconds.
			yield return new WaitForSeconds((int)(player.clip.length+Random.Range(interval,interval+interval/2)));
		}
	}

	public void end(){
		play = false;
	}


}
