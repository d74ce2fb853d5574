/*
 * Drives the player's bike each frame. LateUpdate raises speed in 70-frame steps, eases the
 * speedometer toward the real speed and moves the character transform along the bike's flattened
 * forward direction. Brake, nitro, jump and wheelie calls change speed, head shake, hand
 * animation, road mood and audio, and coroutines restore the normal state after a delay. Other
 * coroutines count distance, run the checkpoint and time-trail countdowns and chain engine clips.
 * A run starts with start(), halts with stop(), and reset() restores pose and counters for the
 * next run.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Bike : MonoBehaviour
{
	/// <summary>
	/// Tag of trigger colliders that count as a crash; entering one makes the character take a hit.
	/// </summary>
	public string lookForTag;
    private Transform bikeTransform;
    private Transform charTransform;
    public Transform headParent;
    public Transform rayCastPoint;
    public Transform roatationController;
    /// <summary>
    /// Gates both LateUpdate and distanceCalculate; start() sets it and stop() clears it.
    /// </summary>
    private bool run;

    /// <summary>
    /// True while the rigidbody is under physics during a jump.
    /// </summary>
    private bool jump;
    /// <summary>
    /// Stays true for the first 0.15 s of a jump so jumpConditionReSeting cannot end the jump at
    /// once.
    /// </summary>
    private bool delay;

    /// <summary>
    /// Set by tutSetting on a first-time run; together with firstTime it enables the side-choice
    /// tutorial checks in LateUpdate.
    /// </summary>
    private bool tutStart;

    private Rigidbody rgbd;

    /// <summary>
    /// Frame count at which the next acceleration step is due; it moves up by 70 after each step
    /// and reset() zeroes it.
    /// </summary>
    private int thr;
    /// <summary>
    /// Speed shown on the speedometer; it steps toward bikeSpeed by 1, 2 or 4 per frame instead of
    /// jumping.
    /// </summary>
    private int speedShowInt;

    public  Animation bikeAnim;

    public bikeStates bikeState;
    /// <summary>
    /// Frames counted by LateUpdate since the run started; stop() clears it.
    /// </summary>
    private int bikeRideTime;

    public float distanceThisFrame;
    public Vector3 prevPos;
    public Vector3 nxtPos;
    public float startSpeed;
    public float topSpeed;
    public float acceleration;
    public float bikeSpeed;
    public float speedAfterBrakeApply;
    public float bikeSensetivty;

    /// <summary>
    /// Captured in Awake and written back as the local position on reset and when a jump lands.
    /// </summary>
    public Vector3 initPos;
    public Vector3 initRot;

    public tk2dTextMesh distance;
    public tk2dTextMesh checkPointTimer;
    public tk2dTextMesh speedShow;

    public GameObject jumpCollider;
    public GameObject nitroAnim;
    public GameObject nitroEffectGameObject;
    public GameObject glassCrack;

    public tk2dSprite nitroEffect;
    /// <summary>
    /// Scales the wait between distance ticks, which is distanceCall * 100 / bikeSpeed seconds.
    /// </summary>
    private float distanceCall = 2f;

    public AudioClip[] bikeSound;
    /// <summary>
    /// Index of the first bikeSound clip that changeAudioAuto plays once the current clip ends.
    /// </summary>
    private int bikeSoundIndex = 1;

    public tk2dTextMesh inGameText;

    /// <summary>
    /// Tutorial x bounds, paired with tutorialLimit2. Crossing either bound triggers the next
    /// tutorial step. They start at ±3 and widen once a side has been chosen.
    /// </summary>
    private float tutorialLimit1 = 3f;
    private float tutorialLimit2 = -3f;

    private float yBikeCal;

    public enum bikeStates
    {
        start,
        normal,
        brake,
        Nitro

    }
    /// <summary>
    /// A lookForTag collider makes the character take a hit, and a Fuel collider refills fuel and
    /// returns the pickup to the pool.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == lookForTag)
        {
            action();
        }

        if (other.tag == "Fuel")
        {
            addFuel(other.transform);
        }
        

    }

    private void action()
    {
        Root.ins.character.Hit(true, 6f);
    }

    /// <summary>
    /// Sets the on-screen message and fades it in over timeFadeInOut seconds. After gapInBetween
    /// seconds it fades the message out, but only when fadeOut is set.
    /// </summary>
    public IEnumerator inGameTextDisplay(string toDisplay = " None ", bool fadeIn = true, bool fadeOut = true, float gapInBetween = 2, float timeFadeInOut = 1)
    {
        inGameText.text = toDisplay;
        Root.ins.animations.fadeIn(inGameText, timeFadeInOut);
        yield return new WaitForSeconds(gapInBetween);
        if (fadeOut)
            Root.ins.animations.fadeOut(inGameText, timeFadeInOut, false);

        yield return null;
    }

    /// <summary>
    /// The message shows for 3 s while speed is held at 30. After 4.5 s setactivechild's script 1
    /// starts, and 3 s later the bike goes to top speed with a wheelie. Trail 1 starts the
    /// checkpoint countdown. Trail 2 starts PoliceEvent's 40 s time-trail end together with a
    /// matching 40 s on-screen countdown.
    /// </summary>
    public IEnumerator timeTrailEvent(string textToDisplay, int timeTrailNumber = 1)
    {
        StartCoroutine(inGameTextDisplay(textToDisplay, true, true, 3f, 1f));
        bikeSpeed = 30f;
        yield return new WaitForSeconds(4.5f);
        setactivechild.instance.startScript(1);
        yield return new WaitForSeconds(3f);
        bikeSpeed = topSpeed;
        StartCoroutine(bikeWheely());
        if (timeTrailNumber == 1)
            StartCoroutine(Root.ins.Bike.startTimer());
        else if (timeTrailNumber == 2)
        {
            StartCoroutine(Root.ins.policeIntatiate.timeTrailOff());
            StartCoroutine(Root.ins.Bike.startTimer(40));
        }


    }
    /// <summary>
    /// Caches the rigidbody, this transform, the start position and the character transform that
    /// LateUpdate moves.
    /// </summary>
    void Awake()
    {
        rgbd = gameObject.GetComponent<Rigidbody>();
        bikeTransform = transform;
        initPos = transform.position;
        charTransform = Root.ins.character.transform;
    }
    public void start()
    {
        bikeSpeed = 25;
        run = true;
    }

    public void bikeStartEffect()
    {
        StartCoroutine(bikeWheely());
        bikeSpeed = startSpeed;
    }

    /// <summary>
    /// Plays the accelerate animation and the wheelie hand pose. After 2 s it gives the head a 0.1
    /// s shake burst of 0.08, then settles the shake at 0.0095.
    /// </summary>
    private IEnumerator bikeWheely()
    {
        bikeAnim.CrossFade("bikeAcclerate");
        Root.ins.game.changeHandAnim("wheely");
        yield return new WaitForSeconds(2f);
        Root.ins.chartcterHead._changeShakeIntensity(.08f);
        yield return new WaitForSeconds(.1f);
        Root.ins.chartcterHead._changeShakeIntensity(.0095f);
    }

    void LateUpdate()
    {
        if (!run)
            return;

        // bikeSpeed gains acceleration once every 70 frames, only outside the first-time tutorial
        // and only below topSpeed. A speed of zero stays zero, so a stopped bike does not creep.
        // With acceleration 1 at 60 fps that is about +1 every 1.2 s.
        bikeRideTime++;
        if (bikeRideTime >= thr)
        {
            if (!Root.ins.game.firstTime)
            {
                thr += 70;
                if (bikeSpeed < topSpeed && bikeSpeed != 0)
                    bikeSpeed += acceleration;
            }
        }
        // Red above 170 applies only in the normal state. Braking or nitro above 170 therefore
        // shows green, like anything above 140; lower speeds show yellow.
        if (bikeSpeed > 170 && bikeState == bikeStates.normal)
            speedShow.color = Color.red;
        else if (bikeSpeed > 140)
            speedShow.color = Color.green;
        else
            speedShow.color = Color.yellow;

        // The display moves faster when far off: a gap over 40 moves 4 per frame, over 20 moves 2,
        // otherwise 1. For example, shown 100 against 230 after nitro climbs 4 per frame until it
        // is within 40.
        int interval = 1;
        if (Mathf.Abs(Mathf.Abs(speedShowInt) - Mathf.Abs(bikeSpeed)) > 40)
        {
            interval = 4;
        }
        else if (Mathf.Abs(Mathf.Abs(speedShowInt) - Mathf.Abs(bikeSpeed)) > 20)
        {
            interval = 2;
        }
        if (speedShowInt < bikeSpeed)
            speedShowInt += interval;
        else if (speedShowInt > bikeSpeed)
            speedShowInt -= interval;

        speedShow.text = speedShowInt + " Km/Hr";

        // Movement is applied to the character, not the bike. It advances along the bike's forward
        // direction with y dropped, by half of speed times frame time; for example, 120 at 1/60 s
        // moves 1 unit per frame.
        prevPos = charTransform.position;
        distanceThisFrame = (bikeSpeed) * Time.deltaTime * .5f;
        nxtPos = prevPos + new Vector3(bikeTransform.forward.x, 0, bikeTransform.forward.z) * distanceThisFrame;

        charTransform.position = nxtPos;

        // rotFollow and the police van update after the move, so they use this frame's new
        // position.
        rotFollow.instance.followPlayer();
        if (Root.ins.policeIntatiate.policeFollwoing)
            PoliceVan.instance.FollowBike();


        // In the tutorial, leaving the ±3 band on x picks a side. x < 0 shows child 1 and moves
        // the bounds to (−100, 0); otherwise child 2 shows with bounds (0, 100). The next
        // crossing, such as going back past x = 0, ends the tutorial: firsttime is saved as false,
        // the notification runs and the side prompt fades out.
        if (Root.ins.game.firstTime &&tutStart)
        {
            if (charTransform.position.x > tutorialLimit1 || charTransform.position.x < tutorialLimit2)
            {
                if (Root.ins.game.intialTrailChild > 0)
                {
                    Root.ins.Prefs.prefsChange("firsttime", false);
                    Root.ins.game.firstTimeSettings();
                    StartCoroutine("triggerNotification");

                    Root.ins.animations.fadeOut(Root.ins.game.tutorialBus.transform.GetChild(Root.ins.game.intialTrailChild).gameObject.GetComponent<tk2dTextMesh>(), .25f, false);
                    
                }
                else
                {
                    if (charTransform.position.x < 0)
                    {
                        Root.ins.game.intialTrailChild = 1;
                        tutorialLimit1 = 0f;
                        tutorialLimit2 = -100f;
                    }
                    else
                    {
                        Root.ins.game.intialTrailChild = 2;
                        tutorialLimit1 = 100f;
                        tutorialLimit2 = 0f;
                    }
                    Root.ins.game.tutorialBus.transform.GetChild(Root.ins.game.intialTrailChild).gameObject.SetActive(true);
                    Root.ins.animations.fadeOut(Root.ins.game.tutorialBus.transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>(), .25f, false);
                    Root.ins.animations.fadeIn(Root.ins.game.tutorialBus.transform.GetChild(Root.ins.game.intialTrailChild).gameObject.GetComponent<tk2dTextMesh>(), .7f);
                }


            }
        }
    }

    /// <summary>
    /// Shows tutorial child 3 a quarter second after the side prompt starts fading and keeps it up
    /// for 2 s. It then fades the prompt and disables the whole tutorial object.
    /// </summary>
    IEnumerator triggerNotification()
    {
        yield return new WaitForSeconds(.25f);
        Root.ins.game.tutorialBus.transform.GetChild(3).gameObject.SetActive(true);
        Root.ins.animations.fadeIn(Root.ins.game.tutorialBus.transform.GetChild(3).gameObject.GetComponent<tk2dTextMesh>(), .5f);
        yield return new WaitForSeconds(2f);
        Root.ins.animations.fadeOut(Root.ins.game.tutorialBus.transform.GetChild(3).gameObject.GetComponent<tk2dTextMesh>(), .25f, false);
        StartCoroutine(Root.ins.game.disableSelf(Root.ins.game.tutorialBus, 0.25f));

    }

    /// <summary>
    /// Ends the run: zeroes speed and per-frame distance, and clears run, which stops LateUpdate
    /// and distanceCalculate. It also hides nitro, resets the road mood and silences engine audio
    /// and its clip chain.
    /// </summary>
    public void stop()
    {
        bikeSpeed = 0;
        distanceThisFrame = 0;
        bikeRideTime = 0;
        run = false;
        rotFollow.instance.gameObject.SetActive(false);
        RoadManager.instance.changeMood("normal");
        nitroAnim.SetActive(false);
        StopCoroutine("changeAudioAuto");
        Root.ins.audioHandler.bikeAudio.Stop();
    }

    /// <summary>
    /// Flags a fuel refill for the game manager and hands the pickup back to the vehicle pool.
    /// </summary>
    void addFuel(Transform objectHit)
    {
        Root.ins.game.reFillFuel = true;
        Root.ins.vehiclePool.despawn(objectHit);
        
    }

    /// <summary>
    /// Starts a jump by handing the bike to physics. Repeat calls during a jump are ignored, and
    /// the jump collider turns on only after makeDelay's 0.15 s.
    /// </summary>
    public void jumpConditionSeting()
    {
        if (jump) return;
        rgbd.useGravity = true;
        rgbd.isKinematic = false;
        jump = true;
        delay = true ;
        StartCoroutine(makeDelay());

    }
    IEnumerator makeDelay()
    {
        yield return new WaitForSeconds(.15f);
        jumpCollider.SetActive(true);
        delay = false;
    }

    /// <summary>
    /// Lands a jump. It is ignored when not jumping or within the first 0.15 s. Otherwise it
    /// restores kinematic control, snaps back to initPos and hides the jump collider.
    /// </summary>
    public void jumpConditionReSeting()
    {
        if (!jump || delay) return;
        jump = false;
        rgbd.useGravity = false;
        rgbd.isKinematic = true;
        transform.localPosition = initPos;
        jumpCollider.SetActive(false);

        // The current shake is read before it is raised to 0.15, so jumpEffect can put it back 0.1
        // s later.
        StartCoroutine(jumpEffect(Root.ins.chartcterHead.shake_intensity));
        Root.ins.chartcterHead._changeShakeIntensity(.15f);

    }

    IEnumerator jumpEffect(float shake)
    {
        yield return new WaitForSeconds(.1f);
        Root.ins.chartcterHead.shake_intensity = shake;
    }

    /// <summary>
    /// Braking works only from speed 100 upward. Speed drops straight to speedAfterBrakeApply, and
    /// acceleration is zeroed so LateUpdate cannot climb back. speedAfterBrake then restores 140
    /// and acceleration 2 after 1.85 s, unless nitro has taken over.
    /// </summary>
    public void brakeApply()
    {
        if (bikeSpeed < 100)
        {
            return;
        }
        bikeState = bikeStates.brake;
        bikeAnim.CrossFade("bikeBrake");
        Root.ins.game.changeHandAnim("brake");

        acceleration = 0f;
        RoadManager.instance.changeMood("normal");
        Root.ins.chartcterHead._changeShakeIntensity(.008f);
        nitroAnim.SetActive(false);
        bikeSpeed = speedAfterBrakeApply;
        // Plays the brake clip, with the clip chain continuing from index 5.
        bikeAudioHandle(bikeSound[8], 5);
        StartCoroutine("speedAfterBrake");


    }

    IEnumerator speedAfterBrake()
    {
        yield return new WaitForSeconds(1.85f);
        if (bikeState != bikeStates.Nitro)
        {
            bikeSpeed = 140;
            bikeState = bikeStates.normal;
            acceleration = 2f;
        }
    }

    /// <summary>
    /// The step is taken from the speed at call time. From 230 with topSpeed 180, each of the 10
    /// steps removes 5, over about 1 s. After 4 s, and only if still in nitro, it ramps down,
    /// restores shake and stops the nitro loop. It then blends the road mood 2% per step over 50
    /// steps before snapping to normal.
    /// </summary>
    public IEnumerator resetSpeed()
    {
        float interval= (bikeSpeed - topSpeed ) / 10f;
        yield return new WaitForSeconds(4f);
        if (bikeState == bikeStates.Nitro)
        {
            nitroAnim.SetActive(false);
            for (int i = 0; i < 10; i++)
            {
                bikeSpeed -= interval;
                yield return new WaitForSeconds(.1f);

            }
            bikeSpeed = topSpeed;
            Root.ins.chartcterHead._changeShakeIntensity(.0095f);
            Root.ins.audioHandler.bikeAudioOtherSingleTon.Stop();
            for (int i = 0; i < 50; i++)
            {
                RoadManager.instance.changeMood(Color.Lerp(RoadManager.instance.Mood.color, RoadManager.instance.normalMood, .02f));
                yield return new WaitForSeconds(.005f);

            }
            RoadManager.instance.changeMood("normal");
            bikeState = bikeStates.normal;
        }
    }



    /// <summary>
    /// Sets speed to 230 and restarts resetSpeed by name. A repeat boost therefore renews the 4 s
    /// window instead of running two countdowns.
    /// </summary>
    public void nitroBoost()
    {
        bikeState = bikeStates.Nitro;
        bikeAnim.CrossFade("bikeAcclerate");
        Root.ins.game.changeHandAnim("wheely");

        bikeSpeed = 230;
        StopCoroutine("resetSpeed");
        StartCoroutine("resetSpeed");
        Root.ins.chartcterHead._changeShakeIntensity(.016f);
        // The engine chain continues from index 7 while the nitro sound loops on the second audio
        // source.
        bikeAudioHandle(bikeSound[6],7);
        Root.ins.audioHandler.bikeAudioOtherSingleTon.clip = Root.ins.audioHandler.bikeNitro;
        Root.ins.audioHandler.bikeAudioOtherSingleTon.Play();
        Root.ins.audioHandler.bikeAudioOtherSingleTon.loop = true;
        RoadManager.instance.changeMood("nitro");
        nitroAnim.SetActive(true);

        // If resetting the police van throws, the police event is ended instead and marked
        // inactive.
        try
        {
            PoliceVan.instance.resetVan();
        }
        catch
        {
            Root.ins.policeIntatiate.eventStopped();
            Root.ins.policeIntatiate.policeActivated = false;

        }


    }

    /// <summary>
    /// On a first-time run, shows the tutorial object with only prompt 0 visible and sets the ±3
    /// side-choice bounds that LateUpdate checks.
    /// </summary>
    public void tutSetting()
    {
        if (Root.ins.game.firstTime)
        {
            Root.ins.game.tutorialBus.SetActive(true);
            tutStart = true;

            Root.ins.game.intialTrailChild = 0;
            Root.ins.game.tutorialBus.transform.GetChild(0).gameObject.SetActive(true);
            Root.ins.animations.fadeIn(Root.ins.game.tutorialBus.transform.GetChild(0).gameObject.GetComponent<tk2dTextMesh>(), .2f);

            Root.ins.game.tutorialBus.transform.GetChild(1).gameObject.SetActive(false);
            Root.ins.game.tutorialBus.transform.GetChild(2).gameObject.SetActive(false);

            tutorialLimit1 = 3f;
            tutorialLimit2 = -3f;
        }
    }
    /// <summary>
    /// Prepares the next run. It stops the engine clip chain, hides the tutorial and makes the
    /// message transparent. It restores pose, state and acceleration 1, and zeroes thr and the
    /// speedometer so acceleration and display start over.
    /// </summary>
    public void reset()
    {
        StopCoroutine("changeAudioAuto");

        rotFollow.instance.gameObject.SetActive(true);

        Root.ins.game.tutorialBus.SetActive(false);
        tutStart = false;

            inGameText.color = new Color(inGameText.color.r,inGameText.color.g,inGameText.color.b,0);
        acceleration = 1;
        transform.localPosition = initPos;
        transform.localEulerAngles = initRot;
        transform.GetChild(0).localRotation = Quaternion.identity;
        transform.GetChild(0).localPosition = Vector3.zero;

        bikeState = bikeStates.normal;
        thr = 0;
        jump = false;
        jumpCollider.SetActive(false);
        distance.text = "0.0 Km";
        checkPointTimer.text = string.Empty;
        speedShowInt = 0;
    }

    /// <summary>
    /// Counts distance in tenths of a kilometre while run is set. Above speed 30, each tick waits
    /// distanceCall*100/bikeSpeed seconds, for example 2 s at 100 or 1 s at 200. At 30 or below it
    /// only polls once a second. Ten ticks roll over into one km.
    /// </summary>
    public IEnumerator distanceCalculate()
    {
        int km = 0;
        int meter = 0;

        yield return new WaitForSeconds(0);

        while (true)
        {

            if (!run)
                break;
            if (bikeSpeed > 30)
            {
                yield return new WaitForSeconds(distanceCall * 100 / bikeSpeed);
                meter++;
                if (meter == 10)
                {
                    meter = 0;
                    km++;
                }

                distance.text = km + "." + meter + "Km";
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
         }
    }

    /// <summary>
    /// Moves the local rotation 10% of the way toward the target per call, so repeated per-frame
    /// calls converge smoothly.
    /// </summary>
    public void rotate(Quaternion bikeRotation)
    {
        bikeTransform.localRotation = Quaternion.Lerp(bikeTransform.localRotation, bikeRotation, .1f);
    }

    /// <summary>
    /// Counts RoadManager's checkpoint timer down in 0.1 s steps, coloured green above 12, yellow
    /// above 5 and red below. It ends early when checkPointStartBool clears. Only a countdown that
    /// reaches zero with the flag still set triggers the checkpoint death.
    /// </summary>
    public IEnumerator startTimer()
    {
        while (RoadManager.instance.checkPointTimer > 0 && RoadManager.instance.checkPointStartBool)
        {
            if (RoadManager.instance.checkPointTimer > 12)
                checkPointTimer.color = Color.green;
            else if (RoadManager.instance.checkPointTimer > 5)
                checkPointTimer.color = Color.yellow;
            else
                checkPointTimer.color = Color.red;

            // The "##.#" format drops leading zeros, so 12.34 shows as 12.3 and 0.4 as .4.
            checkPointTimer.text = RoadManager.instance.checkPointTimer.ToString("##.#");
            yield return new WaitForSeconds(.1f);
            RoadManager.instance.checkPointTimer -= .1f;
        }
        if (RoadManager.instance.checkPointStartBool)
            RoadManager.instance.chekPointDieCondition();

        checkPointTimer.text = string.Empty;
        yield return new WaitForSeconds(0);
    }
    /// <summary>
    /// Runs the same countdown without the checkPointStartBool exit, so it always reaches zero and
    /// then triggers the checkpoint death.
    /// </summary>
    public IEnumerator startTimerMode2()
    {
        while (RoadManager.instance.checkPointTimer > 0)
        {
            if (RoadManager.instance.checkPointTimer > 12)
                checkPointTimer.color = Color.green;
            else if (RoadManager.instance.checkPointTimer > 5)
                checkPointTimer.color = Color.yellow;
            else
                checkPointTimer.color = Color.red;

            checkPointTimer.text = RoadManager.instance.checkPointTimer.ToString("##.#");
            yield return new WaitForSeconds(.1f);
            RoadManager.instance.checkPointTimer -= .1f;
        }
        
            checkPointTimer.text = string.Empty;
        RoadManager.instance.chekPointDieCondition();
        yield return new WaitForSeconds(0);
    }
    /// <summary>
    /// Shows a local countdown from the given seconds, and only when no checkpoint countdown is
    /// active. It changes no game state when it ends.
    /// </summary>
    public IEnumerator startTimer(float timer)
    {
        if (!RoadManager.instance.checkPointStartBool)
        {
            while (timer > 0)
            {
                if (timer > 12)
                    checkPointTimer.color = Color.green;
                else if (timer > 5)
                    checkPointTimer.color = Color.yellow;
                else
                    checkPointTimer.color = Color.red;

                checkPointTimer.text = timer.ToString("##.#");
                yield return new WaitForSeconds(.1f);
                timer -= .1f;
            }

            checkPointTimer.text = string.Empty;
        }
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Angles above 180 become negative, so a tilt of 350 is treated as −10. Without gamepad
    /// support the bike leans by z*dt*20. It always yaws by −z*dt times the sensitivity read from
    /// Root.ins.Bike.
    /// </summary>
    public void rotate(float zRotation, float yRotation)
    {
        if (zRotation > 180)
            zRotation -= 360;

        if (!Root.ins.game.gamePadSupport)
            bikeTransform.localEulerAngles = new Vector3(0, bikeTransform.localEulerAngles.y, (zRotation) * Time.deltaTime * 20f);

        yBikeCal = -zRotation * Time.deltaTime * Root.ins.Bike.bikeSensetivty;
        bikeTransform.Rotate(0, yBikeCal, 0);

        // Beyond ±5 a turn pose starts. Near centre, the matching return pose plays only while the
        // turn-start clip is still playing.
        if (zRotation > 5)
        {
            Root.ins.game.changeHandAnim("left");

        }
        else if (zRotation < -5)
        {
            Root.ins.game.changeHandAnim("right");
        }
        else if (zRotation < 4 && zRotation >= 0 && Root.ins.game.handAnim.IsPlaying("bike_left_turn_start"))
        {
            Root.ins.game.changeHandAnim("leftR");
        }
        else if (zRotation > -6 && zRotation <= 0 && Root.ins.game.handAnim.IsPlaying("bike_right_turn_start"))
        {
            Root.ins.game.changeHandAnim("rightR");
        }
         



    }

    /// <summary>
    /// Switches the engine clip only when it differs, so repeat calls do not restart it. It then
    /// restarts the clip chain from index.
    /// </summary>
    public void bikeAudioHandle(AudioClip clip,int index = 1)
    {
        bikeSoundIndex = index;
        if (Root.ins.audioHandler.bikeAudio.clip != clip)
        {
            Root.ins.audioHandler.bikeAudio.clip = clip;
            Root.ins.audioHandler.bikeAudio.Play();
        }

        StopCoroutine("changeAudioAuto");
        StartCoroutine("changeAudioAuto");

    }
    /// <summary>
    /// Plays bikeSound clips from bikeSoundIndex up to the second-to-last, each after the current
    /// clip's length, then turns looping on so the last one played repeats. With 10 clips and index
    /// 5, clips 5 to 8 follow the starting clip.
    /// </summary>
    IEnumerator changeAudioAuto()
    {
        yield return new WaitForSeconds(0f);
        Root.ins.audioHandler.bikeAudio.loop = false;
        for (int i = bikeSoundIndex; i < bikeSound.Length-1; i++)
        {
            yield return new WaitForSeconds(Root.ins.audioHandler.bikeAudio.clip.length );
            {
                Root.ins.audioHandler.bikeAudio.clip = bikeSound[i];
                Root.ins.audioHandler.bikeAudio.Play();
            }

        }
        Root.ins.audioHandler.bikeAudio.loop = true;
    }
}
