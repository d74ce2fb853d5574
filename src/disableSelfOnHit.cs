/*
 * On trigger hits, invokes onHit when the character touches it, pools Fuel objects that reach a
 * trafficLimiter, and disables checkpoints the character touches.
 */
using UnityEngine;

public class disableSelfOnHit : MonoBehaviour {
	
	public UnityEngine.Events.UnityEvent onHit;

	void OnTriggerEnter(Collider other)
	{
		if(other.tag.Equals("character"))
		{
			onHit.Invoke();
		}
		
		// The checks are independent, so one hit can satisfy more than one of them.
		if(tag == "Fuel" && other.CompareTag("trafficLimiter"))
		{
			Root.ins.vehiclePool.despawn(transform);			
		}
		
		if(tag == "Check_Point" && other.tag.Equals("character"))
		{
			gameObject.SetActive(false);
		}
	}
}
