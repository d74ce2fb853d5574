using UnityEngine;
using System.Collections;
using UnityEngine.Events;

/// <summary>
/// Gaze target that fills a ring of ten sprites while looked at and fires onFocus when the ring is
/// full.
/// </summary>
public class gazeInteract : MonoBehaviour {

	#region Events
	public UnityEvent onGazeEnter;

	public UnityEvent onGazeExit;

	public UnityEvent onFocus;
	#endregion

	#region LoadingSpecific
	//sprites arranged in a circular shape
	public tk2dSprite loadingSprite;

	/// <summary>
	/// This should be multiplyed by 0.1 sec, which is the interval to show up the sprites..if u want a longer duration to get the loading sprite full, define this accordingly
	/// </summary>
	public float interactionTime = 2;

	//just a time index for sprites
	int t, s;
	#endregion

	bool canFocus = true;

	bool gotHit;
	bool isLoading; 

	//start the sprite nexttime the default is "tr" which is a blank sprite

	public void rayHit(){
		actionOnGazeEnter ();
		gotHit = true;
		// isLoading stops a second loading coroutine from starting while one is already running.
		if(!isLoading)
			startLoading();

	}

	public void rayOut(){
		actionOnGazeExit ();
		stopLoading ();
	}

	void startLoading(){
		// Started by name so that StopCoroutine("loading") can stop it.
		StartCoroutine ("loading");
		SetSprite ("tr");
	}

	IEnumerator loading(){
		isLoading = true;
		while(gotHit){
			t++;

			// Focus fires on the tenth tick; with interactionTime 2 each tick waits 0.2 s, so
			// about 2 s of gaze.
			if(t==10){
				actionOnFocus();
				// Clearing gotHit ends the loop after this frame, so focus fires only once per
				// gaze.
				gotHit = false;
			}

			s = t;
			// s is clamped so the sprite name never goes past "hb (10)".
			if(s>10)
				s = 10;

			SetSprite("hb (" + s.ToString()+")");
			yield return new WaitForSeconds(0.1f * interactionTime);

		}
		stopLoading();
	}

	void stopLoading(){
		StopCoroutine ("loading");
		isLoading = false;
		// Resetting t makes the next gaze start the ring from empty.
		t = 0;
		SetSprite ("tr");
	}

	void SetSprite(string name){
		if (loadingSprite == null)
			return;

		loadingSprite.SetSprite (name);
	}

	void actionOnFocus(){
		playSound ();
		onFocus.Invoke ();

	}

	void actionOnGazeEnter(){
		onGazeEnter.Invoke ();
	}


	void actionOnGazeExit(){
		onGazeExit.Invoke ();
	}

	//hundle with the sound
	void playSound(){
		Root.ins.audioHandler.SFX.Play();
	}
}
