/*
 * Each frame it casts an unlimited ray forward through mask and tracks the last object hit that
 * has a gazeInteract. It calls rayHit once when the gaze reaches such an object, and rayOut when
 * the gaze moves to another object or hits nothing.
 */
using UnityEngine;

public class gazeCaster : MonoBehaviour {

	public LayerMask mask;
	Ray ray;
	RaycastHit hit;
	gazeInteract gi;
	Transform lastTransformHit;
	void Update(){
		ray.origin = transform.position;
		ray.direction = transform.forward;
		if(Physics.Raycast(ray,out hit,Mathf.Infinity,mask)){

			Debug.DrawLine(ray.origin,hit.point);

			// While the same object stays hit, nothing is called again.
			if(hit.transform!=lastTransformHit){
				// Moving straight from one object onto another ends the gaze on the first.
				if(lastTransformHit!=null){
					lastTransformHit.GetComponent<gazeInteract>().rayOut();
					lastTransformHit = null;
				}
				try{
					gi = hit.transform.GetComponent<gazeInteract>();
				}catch{
				}
				if(gi!=null){
					lastTransformHit = hit.transform;
					gi.rayHit();
				}
			}
		}
		else{
			if(lastTransformHit!=null){
				lastTransformHit.GetComponent<gazeInteract>().rayOut();
				lastTransformHit = null;
			}
		}

	}
}
