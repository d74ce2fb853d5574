/*
 * Turns the player character entering or leaving this trigger into StartEvent or StopEvent
 * messages sent to an event object, which defaults to the parent.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour {

	public Transform event_transform;
	public bool starts, ends;

	void Awake() {
		if(event_transform == null)
			event_transform = transform.parent;
	}

	void OnTriggerEnter(Collider other) {
		// Only colliders tagged like the player character count.
		if(other.tag == Root.ins.character.tag){
			if(ends)
				event_transform.SendMessage("StopEvent");
			else
				event_transform.SendMessage("StartEvent");
		}
	}

	void OnTriggerExit(Collider other) {

		// Only plain triggers, flagged neither starts nor ends, stop the event when the character
		// leaves, so the trigger acts as a zone.
		if(other.tag == Root.ins.character.tag && !starts && !ends)
			event_transform.SendMessage("StopEvent");

	}
}
