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
		// Only colliders on layers in mask can be hit, and there is no distance limit.
		if(Physics.Raycast(ray,out hit,Mathf.Infinity,mask)){

			Debug.DrawLine(ray.origin,hit.point);

			// Enter is fired once per newly looked-at object, not every frame the gaze stays on
			// it.
			if(hit.transform!=lastTransformHit){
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
				// Exit is sent only when the ray hits nothing, so sliding straight from one object
				// to another never calls rayOut on the first.
				lastTransformHit.GetComponent<gazeInteract>().rayOut();
				lastTransformHit = null;
			}
		}

	}
}
