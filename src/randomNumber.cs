/*
 * Shows or logs a random integer from 0 to 99, since the integer upper bound is exclusive.
 */
using UnityEngine;

public class randomNumber : MonoBehaviour {

	public tk2dTextMesh msg;
	public void test(){
		msg.text = UnityEngine.Random.Range (0, 100).ToString ();
	}

	public void testEditor(){
		print (UnityEngine.Random.Range (0, 100).ToString ());
	}
}
