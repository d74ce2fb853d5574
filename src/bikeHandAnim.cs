/*
 * Each time it is enabled, registers this object's Animation as the game's hand animation.
 */
using UnityEngine;

public class bikeHandAnim : MonoBehaviour {

	void OnEnable () {
		Root.ins.game.handAnim = transform.GetComponent<Animation>();
	}
}
