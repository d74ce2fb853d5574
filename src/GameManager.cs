using UnityEngine;
using System.Collections;

/// <summary>
/// Game state and the move between the garage and a ride.
/// </summary>
public class GameManager : MonoBehaviour {

	public enum Env { Desert, Snow }
	public enum gameMode { singleSide, doubleSide, timeTrail }

	public Env env;
	public gameMode mode;
	public bool firstTime;
	public bool justStarted;
	public bool inGarage = true;
	public bool reFillFuel;
	public bool gamePadSupport;
	public bool switchLane;
	public bool railwayCrossing;
	public bool collectibleItem1;
	public int intialTrailChild;
	public int bikeIDUsed;
	public int itemCollected;
	public int trafficDensity;
	public GameObject tutorialBus;
	public Animation handAnim;
	public LayerMask trafficLayer;
	public GameObject[] bikesModel;
	public RoadManager road;
	public GameObject currentPathComponent;
	public GameObject garage;
	public Transform garageSpot;

	void Start(){
		// menuButtons saved the choice in the Menu scene.
		Root.ins.CB.VRModeEnabled = PlayerPrefs.GetInt("Pref_VRmode") == 1;
		OnePF.OpenIAB.purchaseSucceededEvent += sku => Root.ins.Prefs.prefsChange(sku, true);
		BgSound(Root.ins.audioHandler.backGroundMusicGarage);
	}

	public void startRide(){
		inGarage = false;
		garage.SetActive(false);
		for (int i = 0; i < bikesModel.Length; i++) {
			bikesModel[i].SetActive(i == bikeIDUsed - 1);
		}
		// The lanes depend on the mode chosen in the garage.
		foreach (RoadPart part in road.parts) {
			part.assignLanes();
		}
		justStarted = true;
		road.reset();
		Root.ins.character.reset();
		Root.ins.character.startBike();
		Root.ins.Bike.tutSetting();
		if (bikeIDUsed == 1)
			Root.ins.Bike.bikeSound = Root.ins.audioHandler.bike1Clips;
		else if (bikeIDUsed == 2)
			Root.ins.Bike.bikeSound = Root.ins.audioHandler.bike2Clips;
		else
			Root.ins.Bike.bikeSound = Root.ins.audioHandler.bike3Clips;
		Root.ins.Bike.bikeAudioHandle(Root.ins.Bike.bikeSound[0]);
		Root.ins.Bike.StartCoroutine(Root.ins.Bike.distanceCalculate());
		BgSound(Root.ins.audioHandler.inGame);
		if (!firstTime)
			firstTimeSettings();
	}

	/// <summary>
	/// Starts a ride proper: at once without the tutorial, or when the tutorial ends.
	/// </summary>
	public void firstTimeSettings(){
		Root.ins.Bike.bikeStartEffect();
		Root.ins.policeIntatiate.start();
	}

	public void gotoGarage(){
		inGarage = true;
		Root.ins.policeIntatiate.stopPolice();
		// The ride's checkpoint run (on the road) and trail (its timers on the bike) end with it:
		// their texts fade or clear, and the nitro sound that resetSpeed would stop ends too.
		road.StopAllCoroutines();
		Root.ins.Bike.StopAllCoroutines();
		Root.ins.animations.fadeOut(Root.ins.Bike.inGameText, 1);
		Root.ins.Bike.checkPointTimer.text = string.Empty;
		Root.ins.audioHandler.bikeAudioOtherSingleTon.Stop();
		collectibleItem1 = false;
		setactivechild.instance.reset();
		Root.ins.character.goTo(garageSpot);
		garage.SetActive(true);
		BgSound(Root.ins.audioHandler.backGroundMusicGarage);
	}

	public void goToGarageFromInGame(){
		Root.ins.character.stopBike();
		gotoGarage();
	}

	public void changeHandAnim(string anim){
		if (anim == "wheely")
			handAnim.CrossFade("bike_wheely");
		else if (anim == "brake")
			handAnim.CrossFade("bike_brake");
		else if (anim == "left")
			handAnim.CrossFade("bike_left_turn_start");
		else if (anim == "right")
			handAnim.CrossFade("bike_right_turn_start");
		else if (anim == "leftR")
			handAnim.CrossFade("bike_left_turn_end");
		else if (anim == "rightR")
			handAnim.CrossFade("bike_right_turn_end");
	}

	public IEnumerator disableSelf(GameObject obj, float time){
		yield return new WaitForSeconds(time);
		obj.SetActive(false);
	}

	void BgSound(AudioClip clip){
		Root.ins.audioHandler.BgSound.clip = clip;
		Root.ins.audioHandler.BgSound.loop = true;
		Root.ins.audioHandler.BgSound.Play();
	}
}
