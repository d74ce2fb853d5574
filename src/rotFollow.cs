using UnityEngine;
using System.Collections;

/// <summary>
/// Follows the rider with the bike's heading; carries the police van's targets and the traffic limiter.
/// </summary>
public class rotFollow : MonoBehaviour {

	public static rotFollow instance;

	void Awake(){
		instance = this;
	}

	public void followPlayer(){
		transform.position = Root.ins.character.transform.position;
		transform.eulerAngles = new Vector3(0, Root.ins.Bike.transform.eulerAngles.y, 0);
	}
}
