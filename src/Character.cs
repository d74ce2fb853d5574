/*
 * Runs the player's ride. startBike puts the head under the bike, starts the bike and begins a
 * loop that raycasts ahead on the traffic layer every 0.1 s while castRay is true. Hit works only
 * while riding: it raises imHit, stops the bike, and can turn the bike and head into falling
 * physics bodies pushed by impulses, with a crash sound. It then schedules reset after 5 s and
 * gotoGarage after reStartTime. reset undoes the crash physics, and the static i is set in Awake.
 */
using UnityEngine;
using System.Collections;

public class Character : MonoBehaviour {
    public delegate void voidDel();

    /// <summary>
    /// Assigned in Awake, so it points to the most recently awakened Character and is null before
    /// that.
    /// </summary>
    public static Character i;
    void Awake()
    {
        i = this;
    }
    /// <summary>
    /// Raised from Hit before the bike stops, and only while isMoving is true.
    /// </summary>
    public static event voidDel imHit;

    public Transform rotationTransform;
    public Animation cameraMovemnt;
    Vector3 initPos;

    // Use this for initialization
    void Start()
    {
        initPos = transform.localPosition;
    }

    public float startSpeed;
    public float topSpeed;
    public float acceleration;

    public CharacterHead head;
    public Bike bike;

    public bool isMoving;
    public bool castRay;

    public int adrenalinePoints;
    public Color adrenalineColor;
    public Transform fotParent;
    public tk2dSprite flashLight;
    public Transform headTrans;
    public Transform bikeTrans;
    public void goTo(Transform _transform)
    {
        transform.position = _transform.position;
        transform.rotation = _transform.rotation;
    }

    public void startBike()
    {
        bikeTrans = bike.transform;
        headTrans.SetParent(bike.headParent);
        bike.start();
        isMoving = true;
        // castRay has to be true before the coroutine starts, otherwise its loop exits on the
        // first check.
        castRay = true;
        StartCoroutine(ridingThings());
    }


    IEnumerator ridingThings()
    {
        Transform rayCastPoint = bike.rayCastPoint;
        RaycastHit hitInfo = new RaycastHit();
        LayerMask mask =  Root.ins.game.trafficLayer ;


        // stopBike clears castRay, so the loop ends after its current 0.1 s wait.
        while (castRay)
        {
            /*Cast a ray from ray cast point 
             * and check whether it hits a "trafficVehicleFront" or "trafficVehicleBack" tag
            */
			if(Physics.Raycast(rayCastPoint.position,rayCastPoint.forward,out hitInfo,50,mask))
			{
			if(hitInfo.collider!=null)
				{
				if(hitInfo.collider.tag.Equals("trafficVehicleFront"))
					{

					}
				if(hitInfo.collider.tag.Equals("trafficVehicleBack"))
					{

					}
				}
			}	
			   yield return new WaitForSeconds(0.1f);

        }
    }

    /// <summary>
    /// The default is false, so a plain stop leaves the bike model visible.
    /// </summary>
    public void stopBike(bool makeHitEffect = false)
    {
        bike.stop();
        castRay = false;
        isMoving = false;
        // The head goes back under the Character, so it stops following the bike before Hit gives
        // it a rigidbody.
        headTrans.SetParent(transform);

        if (makeHitEffect)
        {
            try
            {
                // bikeIDUsed counts from 1, so ID 1 maps to index 0; any exception here, such as
                // ID 0 going out of range, is swallowed.
                Root.ins.game.bikesModel[Root.ins.game.bikeIDUsed - 1].SetActive(false);
            }
            catch { }
        }
    }

    public void Hit(bool makeHitEffect = true, float reStartTime = 6)
    {

        // stopBike clears isMoving, so a second hit during a crash returns here without effect.
        if (!isMoving)
            return;
        if(imHit != null)
        {
            imHit();
        }
            print("AH!");

        stopBike(makeHitEffect);
        StartCoroutine(restart(reStartTime));
        // With the default 6 s, reset runs at 5 s and the garage loads at 6 s; a reStartTime under
        // 5 sends the player to the garage first.
        StartCoroutine(reset_c());

        // A hit without effect still stops, restarts and resets, but skips the sound and physics.
        if (!makeHitEffect)
            return;

        Root.ins.audioHandler.bikeAudioOtherSingleTon.clip = Root.ins.audioHandler.bikeCrash;
        Root.ins.audioHandler.bikeAudioOtherSingleTon.Play();
        Root.ins.audioHandler.bikeAudioOtherSingleTon.loop = false;

        bikeTrans.localEulerAngles += new Vector3(0, 10, 0);

        // The colliders stop being triggers so the bike and head collide with the scene instead of
        // passing through it.
        foreach (BoxCollider col in bikeTrans.GetComponents<BoxCollider>())
        {
            col.isTrigger = false;
        }

        Rigidbody bikeRb = bikeTrans.GetComponent<Rigidbody>();
        Rigidbody headRb = headTrans.GetComponent<Rigidbody>();
        headRb.isKinematic = false;
        headRb.useGravity = true;

        // The head is thrown hard along the bike's forward (200) and up (90), while the bike gets
        // smaller pushes along the head's axes (50 up, 5 forward).
        headRb.AddForce(bikeTrans.forward * 200, ForceMode.Impulse);
        headRb.AddForce(bikeTrans.up * 90, ForceMode.Impulse);


        headTrans.GetComponent<BoxCollider>().isTrigger = false;
        bikeRb.useGravity = true;
        bikeRb.isKinematic = false;

        bikeRb.AddForce(headTrans.up * 50, ForceMode.Impulse);
        bikeRb.AddForce(headTrans.forward * 5, ForceMode.Impulse);
    }


    IEnumerator restart(float time)
    {
        yield return new WaitForSeconds(time);
        Root.ins.game.gotoGarage();
	}


	IEnumerator reset_c(){
		yield return new WaitForSeconds(5);
		reset ();
	}


	public void reset(){
		transform.position = Vector3.zero;

		// This reverses Hit's physics changes: triggers back on, both rigidbodies kinematic and
		// without gravity.
		foreach (BoxCollider col in bikeTrans.GetComponents<BoxCollider>())
		{
			col.isTrigger = true;
		}

		bikeTrans.GetComponent<Rigidbody> ().isKinematic = true;
		bikeTrans.GetComponent<Rigidbody> ().useGravity = false;

		headTrans.GetComponent<BoxCollider>().isTrigger= true;
		headTrans.GetComponent<Rigidbody> ().useGravity = false;
		headTrans.GetComponent<Rigidbody>().isKinematic = true;

		bike.glassCrack.SetActive (false);

		bike.reset ();
		head.reset ();
	}


	/// <summary>
	/// The int overload adds the points and always shows "close call"; the string overload shows
	/// the given text and adds nothing.
	/// </summary>
	public void adrenalineEarned(int _points){
		adrenalinePoints += _points;
		Root.ins.fot.instantiate (Vector3.zero,fotParent, "close call" , adrenalineColor, 0.5f);
	}
	public void adrenalineEarned(string _points){
		Root.ins.fot.instantiate (Vector3.zero,fotParent, _points , adrenalineColor, 0.5f);
	}


	public void flashLightShow(){

		print ("Flash Light");

		// The sprite is set fully white and then faded over 0.35 s.
		flashLight.color = Color.white;
		Root.ins.animations.fadeOut (flashLight,0.35f,false);
	}
}
