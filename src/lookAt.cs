/*
 * Turns this object each frame to face target.
 */
using UnityEngine;

public class lookAt : MonoBehaviour {
	
	public Transform target;

	void Update () {
		transform.LookAt(target);
	}
}
