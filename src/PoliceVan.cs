/*
 * Runs a police vehicle through repeated passes beside the player's bike. OnEnable starts the
 * flashing-light loop and the first makeChase, which puts the vehicle at the back anchor and sets
 * moveAhead. FollowBike, called from elsewhere, then chooses the left or right anchor and moves
 * and turns the vehicle with the bike. When the vehicle's trigger meets a collider named left or
 * right, one manoeuvre coroutine plays its animation and then either schedules the next makeChase
 * or calls resetVan. The count field bounds how many passes run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceVan : MonoBehaviour
{
	/// <summary>
	/// Acts as a flag rather than a time: makeChase sets it to 1, which lets FollowBike snap the
	/// position, and resetVan and stopVan set it to 0, which freezes the position.
	/// </summary>
	public float delay = 4f;
	/// <summary>
	/// Anchor points whose positions changeTransform copies into targetPostion.
	/// </summary>
	public Transform forward;
	public Transform left;
	public Transform right;
	public Transform back;

	public Transform vanHolder;
	public Transform vanChildTransform;
	public GameObject flashLightRed;
	public GameObject flashLightBlue;
	public GameObject flashLightRed2;
	public GameObject flashLightBlue2;
	public GameObject backLight;
	public GameObject backLight2;
	public Animation tyre1;
	public Animation tyre2;
	public Animation tyre3;
	public Animation tyre4;
	public Animation turnVan;
	public Animation vanChild;
	public float animLength;

	private Vector3 targetPostion;
	/// <summary>
	/// Fixed local offset, set in Awake and reapplied to vanHolder and vanChildTransform at the
	/// start of every pass.
	/// </summary>
	private Vector3 vanHolderPostion;
	private Transform targetBike;
	/// <summary>
	/// One-shot request set by makeChase; FollowBike turns it into goleft or goRight exactly once
	/// per pass.
	/// </summary>
	private bool moveAhead;
	private bool goleft;
	private bool goRight;
	private bool goForward;
	private bool goBack;
	/// <summary>
	/// Latches OnTriggerEnter so only the first left or right contact in a pass starts a manoeuvre;
	/// makeChase clears it.
	/// </summary>
	private bool triggered;
	private bool trackRotation = true;

	public LayerMask Mask;

	/// <summary>
	/// Pass counter. OnEnable sets it to 1 and every started pass adds one, so with the limit of 4
	/// the manoeuvres allow passes at counts 2 and 3 and one more at 4 before resetVan.
	/// </summary>
	public int count=1;

	public static PoliceVan instance;

	void Awake ()
	{
		instance = this;
		vanHolderPostion = new Vector3 (-0.34f, -0.07f, -5.4f);
	}

	void OnEnable ()
	{
		moveAhead = false;
		vanHolder.localPosition = vanHolderPostion;
		targetBike = Root.ins.Bike.transform;
		instance = this;
		StartCoroutine ("lightingEffect");
		count=1;
		StartCoroutine (makeChase (0));
	}
	/// <summary>
	/// Swaps red and blue every 0.65 s, a 1.3 s cycle. The second pair starts off and joins only
	/// while dualAttack is set.
	/// </summary>
	IEnumerator lightingEffect ()
	{
		flashLightRed2.SetActive (false);
		flashLightBlue2.SetActive (false);
		while (true) {
			flashLightRed.SetActive (true);
			flashLightBlue.SetActive (false);
			if (Root.ins.policeIntatiate.dualAttack == true) {
				flashLightRed2.SetActive (true);
				flashLightBlue2.SetActive (false);
			}
			yield return new WaitForSeconds (.65f);
			flashLightRed.SetActive (false);
			flashLightBlue.SetActive (true);
			if (Root.ins.policeIntatiate.dualAttack == true) {
				flashLightRed2.SetActive (false);
				flashLightBlue2.SetActive (true);
			}
			yield return new WaitForSeconds (.65f);
		}
	}

	/// <summary>
	/// Runs a pass only while the character moves and police are active; otherwise it resets. A
	/// Nitro state after the wait also resets.
	/// </summary>
	IEnumerator makeChase (float time = 0)
	{
		if (Root.ins.character.isMoving && Root.ins.policeIntatiate.policeActivated) {
			yield return new WaitForSeconds (time);
			if (Root.ins.Bike.bikeState == Bike.bikeStates.Nitro) {
				resetVan ();
				yield return null;
			}
			triggered = false;
			goleft = false;
			goRight=false;
			goForward=false;
			// Height is forced to 0; FollowBike keeps y at 0 as well.
			transform.position = new Vector3 (back.position.x, 0, back.position.z);
			vanHolder.localPosition = vanHolderPostion;
			vanHolder.localRotation = new Quaternion (0, 180, 0, 0);
			trackRotation = true;
			count += 1;
			delay = 1f;
			backLight.SetActive (false);
			backLight2.SetActive (false);
			Root.ins.policeIntatiate.policeFollwoing = true;

			vanChildTransform.localRotation = new Quaternion (0, 180, 0, 0);
			vanChildTransform.localPosition = vanHolderPostion;

			// Set last, so FollowBike picks a side only once every field above is reset.
			moveAhead = true;
			tyre1.Play ();
			tyre2.Play ();
			if (Root.ins.policeIntatiate.dualAttack == true) {
				tyre3.Play ();
				tyre4.Play ();
			}
		} else {
			resetVan ();
			tyre1.Stop ();
			tyre2.Stop ();
		}
		yield return null;
	}

	/// <summary>
	/// Dual attack always takes the left side. Otherwise a sphere cast of radius 2 reaching 17
	/// units to the vehicle's right against Mask picks left when it hits something and right when
	/// the way is clear.
	/// </summary>
	public void FollowBike()
	{
		if (!Root.ins.character.isMoving)
			return;

		if(Root.ins.policeIntatiate.dualAttack==true && moveAhead){
			goleft = true;
			moveAhead = false;
		}else {
			RaycastHit hit;
			if (Physics.SphereCast (transform.position, 2, transform.right, out hit, 17, Mask)) {
				if (moveAhead) {
					goleft = true;
					moveAhead = false;
				}

			} else {
				if (moveAhead) {
					goRight = true;
					moveAhead = false;
				}
			}
		}
		changeTransform ();
		if (delay == 1f) {
			transform.position = new Vector3 (targetPostion.x, 0, targetPostion.z);
		}
		if (trackRotation == true) {
			// Copies only the y and w parts of the bike's rotation, which keeps the vehicle level
			// and matches the bike's yaw when the bike turns about the vertical axis alone.
			transform.rotation = new Quaternion(0,targetBike.rotation.y, 0, targetBike.rotation.w);
		}
	}

	/// <summary>
	/// First set flag wins in the order forward, left, right, back; with none set the current
	/// position is kept, so the snap in FollowBike does not move the vehicle.
	/// </summary>
	private void changeTransform()
	{
		if (goForward) {
			targetPostion = forward.position;
		} else if (goleft) {
			targetPostion = left.position;
		} else if (goRight) {
			targetPostion = right.position;
		} else if (goBack) {
			targetPostion = back.position;
		} else {
			targetPostion =transform.position;
		}
	}

	/// <summary>
	/// Five seconds in total, then the next pass starts after a further 2 s while count is below 4.
	/// </summary>
	IEnumerator sideChase ()
	{
		turnVan.Play ("SideChase");
		yield return new WaitForSeconds (2.5f);
		backLight.SetActive (true);
		yield return new WaitForSeconds (2.5f);
		goleft = false;
		goRight = false;
		if (count < 4) {
			StartCoroutine (makeChase (2));
		} else {
			yield return new WaitForSeconds (1);
			resetVan ();
		}
	}
	IEnumerator dualAttackMode(){
		// Random.Range(0, 2) yields 0 or 1, choosing between two clip pairs. Clip names include
		// the GameObject name, so each vehicle needs its own clips.
		if (Random.Range (0, 2) == 1) {
			turnVan.Play ("DualAttack1" + name + "1");
			vanChild.Play ("DualAttack1" + name);
		} else {
			turnVan.Play ("DualAttack" + name + "1");
			vanChild.Play ("DualAttack" + name);
		}
		yield return new WaitForSeconds (3.45f);
		backLight.SetActive (true);
		backLight2.SetActive (true);
		trackRotation = false;
		goleft = false;
		goRight = false;
		tyre1.Stop ();
		tyre2.Stop ();
		tyre3.Stop ();
		tyre4.Stop ();
		if (count < 4) {
			yield return new WaitForSeconds (4.5f);
			StartCoroutine (makeChase ());
		} else {
			yield return new WaitForSeconds (1);
			resetVan ();
		}
	}
	void OnTriggerEnter (Collider other)
	{
		if (triggered) {
			return;
		}
		// canGoForward is checked first; dual attack applies only to the left collider; every
		// other case falls back to sideChase.
		if (other.name == "right" || other.name == "left") {
			triggered = true;
			if (Root.ins.policeIntatiate.canGoForward) {
				StartCoroutine ("goForwardTrigger");
			} else if (Root.ins.policeIntatiate.dualAttack == true && other.name == "left") {
				StartCoroutine ("dualAttackMode");
			} else {
				StartCoroutine ("sideChase");
			}
		}
	}

	IEnumerator goForwardTrigger ()
	{
		if (goleft) {
			turnVan.Play ("PoliceVanSlips2");
		} else {
			turnVan.Play ("PoliceVanSlips1");
		}
		yield return new WaitForSeconds (5f);
		tyre1.Stop ();
		tyre2.Stop ();
		goleft = false;
		goRight = false;
		trackRotation = false;
		backLight.SetActive (true);
		if (count < 4) {
			StartCoroutine (makeChase (4));
		} else {
			yield return new WaitForSeconds (1);
			resetVan ();
		}
	}

	public void resetVan ()
	{
		tyre1.Stop ();
		tyre2.Stop ();
		// Also ends lightingEffect and any pass waiting to start.
		StopAllCoroutines ();
		delay = 0;
		Root.ins.policeIntatiate.eventStopped ();
	}
	public void stopVan ()
	{
		StopAllCoroutines ();
		delay = 0;
		trackRotation = false;
		// Restarted because StopAllCoroutines above also ended the flashing loop.
		StartCoroutine ("lightingEffect");
		if (Root.ins.policeIntatiate.dualAttack == true) {
			turnVan.Stop ();
			vanChild.Stop ();
		} else if (Root.ins.policeIntatiate.canGoForward) {
			turnVan.Stop ();
		} else {
			turnVan.Stop ();
		}
		// A dual-attack run ends at 4; otherwise at 6. For example, count 4 without dual attack
		// schedules another pass after 4 s.
		int chaseLimit=Root.ins.policeIntatiate.dualAttack?4:6;
		if (count < chaseLimit) {
			StartCoroutine (makeChase (4));
		} else {
			resetVan ();
		}
	}
}
