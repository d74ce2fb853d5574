/*
 * Controls the railway barricade animation: it is briefly played and stopped on enable, and played
 * in full with the back trigger turned on by startRail.
 */
using UnityEngine;
using System.Collections;

public class railWayTrack : MonoBehaviour {

	public Animation railBarricates;
	public GameObject backTrigger;

	public void startRail(){
		railBarricates.Play ();
		// Turns on the back trigger together with the barricade animation.
		backTrigger.SetActive (true);
	}

	void OnEnable(){
		railBarricates.Play ();
		// The animation plays for only 0.01s before being stopped.
		StartCoroutine (stopTheAnim ());
	}


	IEnumerator stopTheAnim(){
		yield return new WaitForSeconds (0.01f);
		railBarricates.Stop ();
	}

}
