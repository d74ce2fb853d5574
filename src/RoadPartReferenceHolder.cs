/*
 * Empty component: Start and Update have no body.
 */
using UnityEngine;

public class RoadPartReferenceHolder : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
