/*
 * On each physics step while the character rides, it jitters cameraShake by random amounts scaled
 * by shake_intensity and turns the bike by a lean value zr. zr comes from the gamepad's left
 * analog times 25, or otherwise from stored's z angle. LateUpdate copies stored's rotation onto
 * rotatingHead when follow is set, and reset zeroes the transforms and the left/right limits.
 */
using UnityEngine;

public class CharacterHead : MonoBehaviour {

	public Character character;
	public Transform stored;

	public Transform cardBoardHead;
	public Transform pesudoHead;
	public Transform rotatingHead;
	public Transform cameraShake;

	[HideInInspector]
	public Animation cameraAnim;
	public float currentRotation;
	/// <summary>
	/// These limits are in degrees; reset restores only the left and right ones.
	/// </summary>
	public float leftYLimit = 270;
	public float rightYLimit = 90;
	public float upperLimit = 10;
	public float lowerLimit = 340;
	public float fuelChange = -0.001f;

	[HideInInspector]
	public float shake_intensity  = 0.008f;

	public Vector3 initPos;
	public Quaternion initRot;

	public bool follow;
	public bool onBike;
	public float yHeadEdit;

	void Start(){
		cameraAnim = GetComponent<Animation> ();

		initPos = transform.localPosition;
		initRot = rotatingHead.localRotation;
	}

	public void _changeShakeIntensity(float _shake = 0.0095f){
		shake_intensity = _shake;
	}

	float zr, yr, xr;
	public Bike bike;
	Quaternion _bikeRotation;
	void FixedUpdate(){
		if (character.isMoving) {
			if (shake_intensity>0) {
				// Each axis is offset by at most shake_intensity × 0.075, so 0.008 gives ±0.0006.
				cameraShake.localPosition = new Vector3 (
					Random.Range (-shake_intensity, shake_intensity), 
					Random.Range (-shake_intensity, shake_intensity), 
					Random.Range (-shake_intensity, shake_intensity)
				)*0.075f;

				// x, y and z stay tiny next to w = 1, so the result is only a slight tilt.
				cameraShake.localRotation = new Quaternion (
					Random.Range (-shake_intensity, shake_intensity) * 0.09f, 
					Random.Range (-shake_intensity, shake_intensity) * 0.09f, 
					Random.Range (-shake_intensity, shake_intensity) * 0.09f, 
					1);
			}

			// This maps y in 0–360 to a negative angle, so 90 becomes -270.
			yr =  - (360 - stored.localEulerAngles.y);

			if(Root.ins.game.gamePadSupport){
				// For example, an analog value of 0.5 gives a lean of 12.5.
				zr = controller.ins.leftAnalog * 25;
			}else{
				zr = stored.localEulerAngles.z;
			}

			xr = stored.localEulerAngles.x;


			if (bike != null) {
				_bikeRotation = Quaternion.Euler (new Vector3 (0, -zr, zr * 2));
				bike.rotate(zr,zr);
			}

		}
	}


	void LateUpdate(){
		if (follow) {
			rotatingHead.rotation = stored.localRotation;
		}
	}


	public void rotateLimitReset(float changeInLimit){
		currentRotation += changeInLimit;
	}



	public void trackingHead(){

	}

	public void normalHead(){

	}



	public void reset(){

		currentRotation = 0;
		leftYLimit = 270;
		rightYLimit = 90;


		transform.localPosition = Vector3.zero;
		transform.eulerAngles = Vector3.zero;
		rotatingHead.eulerAngles = Vector3.zero;
		stored.eulerAngles = Vector3.zero;
		Root.ins.CB.Recenter ();

		cameraShake.localPosition = Vector3.zero;
		cameraShake.rotation = Quaternion.identity;
	}
}
