/*
 * Raises bikeHit when a character-tagged collider enters; a randomizerTrigger first records its
 * parent as currentPathComponent.
 */
using UnityEngine;
using UnityEngine.Events;

public class RoadPartTrigger : MonoBehaviour {

	public UnityEvent bikeHit; 

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals ("character")) 
		{
			if (this.name == "randomizerTrigger")
				Root.ins.game.currentPathComponent = this.transform.parent.gameObject;
			
			bikeHit.Invoke ();
		}
	}
}
