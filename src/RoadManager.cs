/*
 * Lays a road out of a fixed list of RoadPart pieces, keeping the current piece and the leading
 * piece end to end. setUpNextPart chooses the next index, moves that piece onto the leading
 * piece's end point, fills the old leading piece and empties the rest. Indices 0, 1 and 2 cycle in
 * turn, 3 and 4 are chosen only when pathTurned starts, and 5 may follow them. The class also owns
 * the shared lane path lists, the fog and mood colours, and the checkpoint counters that RoadPart
 * reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour {

	public List<RoadPart> parts = new List<RoadPart>(); 
	public static RoadManager instance;

	public Color desertFog;
	public Color desertMood;
	public Color snowFog;
	public Color snowMood;
	public Color nitroMood;
	public Color normalMood;
	public LensFlare Mood;

	public string areaName="desert";
	public int nitroDensity=15;
	/// <summary>
	/// Shared path lists: RoadPart.randomize adds each filled piece's points, and RoadPart.empty
	/// removes them again.
	/// </summary>
	public Lane[] lanes;
	public Vector3 endPos;
	public Transform vehicleHolder;

	/// <summary>
	/// lastIndexPart is the leading piece whose end point the next piece attaches to.
	/// </summary>
	public int currentPartIndex,nextPartIndex,lastIndexPart,checkPointCounter,countVehicle;
	[HideInInspector]
	public bool pathTurned,delay,checkPointStartBool,checkPointBool,timeTrailMode2;
	[HideInInspector]
	public float timeTemp,checkPointTimer,checkPointTimerMode2=50; 

	[System.Serializable]
	public struct Lane
	{
		public List<Transform> pathPoints;
	}
	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Empties every piece but fills only piece 0.
	/// </summary>
	public void start(){
		delay = false;

		for(int i=0;i<parts.Count;i++)
		{
			parts[i].empty();
		}

		parts[0].randomize();
		parts[0].gameObject.SetActive(true);
	}

	public void setUpNextPart(){
		checkPointBool = false;
		// Random.Range(0, 3) yields 0, 1 or 2, so after piece 3 or 4 there is a one-in-three
		// chance of piece 5.
		if ((lastIndexPart == 3 || lastIndexPart == 4) && UnityEngine.Random.Range(0, 3) == 1) {
			nextPartIndex = 5;
		} else if (!pathTurned && UnityEngine.Random.Range(0, 4) == 1 && Root.ins.game.mode != GameManager.gameMode.timeTrail
		           && !Root.ins.game.firstTime && !checkPointStartBool && !Root.ins.policeIntatiate.policeActivated) {
			pathTurned = true;
			Root.ins.game.switchLane = false;
			nextPartIndex = UnityEngine.Random.Range(3, 5);
			StartCoroutine (makeTurnOn ());
		} else {
			// Leaving a turn or piece 5 goes back to whichever of 0 and 1 is not current.
			// Otherwise the index steps by one. After reset (current 0, last 1, next 1) the calls
			// give 2, then 0, then 1.
			if (lastIndexPart > 1) {
				if (currentPartIndex == 0) {
					nextPartIndex = 1;
				} else {
					nextPartIndex = 0;
				}
			} else {
				nextPartIndex += 1;
			}
			Root.ins.game.switchLane = true;
		}
	
		// Only the new leading piece keeps its randomizerObject on; it is switched on at the end.
		parts[currentPartIndex].randomizerObject.SetActive(false);
		parts[nextPartIndex].selfTransform.position = parts[lastIndexPart].endPoint.position;
		parts[nextPartIndex].selfTransform.rotation = parts[lastIndexPart].endPoint.rotation;

		// startCheckPoint sets the counter to -2. Because -2 % 4 is -2 in C#, the first checkpoint
		// comes on the third call, at count 0, and then every fourth call.
		if(checkPointStartBool && checkPointCounter%4==0){
			checkPointBool =true;
		}
		if(Root.ins.game.mode==GameManager.gameMode.timeTrail && checkPointCounter%9==0 && !Root.ins.game.firstTime && !timeTrailMode2){
			timeTrailMode2 =true;
		}
			
		for(int i=0;i<parts.Count;i++)
		{
			if(i!=currentPartIndex){
				parts[i].empty();
			}
		}
		parts[nextPartIndex].empty();
		// The old leading piece is filled only now; the new leading piece stays empty until it
		// becomes the leading piece later.
		parts[lastIndexPart].randomize();
		currentPartIndex = lastIndexPart;
		lastIndexPart = nextPartIndex;
		
		parts[nextPartIndex].randomizerObject.SetActive(true);
		checkPointCounter+=1;
	}
	IEnumerator makeTurnOn(){
		// Blocks a further turn for 150 s.
		yield return new WaitForSeconds (150);
		pathTurned = false;
	}

	void setTheEnv(){

		if (Root.ins.game.env == GameManager.Env.Desert) {
			normalMood = desertMood;
			RenderSettings.fogColor = desertFog;
			areaName="desert";
			for(int i=0;i < parts.Count;i++){
				parts [i].snowEnv.SetActive (false);
				parts [i].desertEnv.SetActive (true);
			}
		} else {
			normalMood = snowMood;
			RenderSettings.fogColor = snowFog;
			areaName="snow";
			for(int i=0;i < parts.Count;i++){
				parts [i].snowEnv.SetActive (true);
				parts [i].desertEnv.SetActive (false);
			}
		}
		changeMood ("normal");
	
	}
	public void changeMood(string mode){
		// Any string other than "normal" gives the nitro colour.
		if (mode == "normal") {
			Mood.color = normalMood;
		} else {
			Mood.color = nitroMood;
		}
	}
	public void changeMood(Color moodColor){
		Mood.color = moodColor;
	}
	public void reset(){
		StopAllCoroutines ();
		setTheEnv ();
		nitroDensity = 15;
		checkPointTimerMode2 = 50;
		timeTrailMode2 = false;
		if (Root.ins.game.mode == GameManager.gameMode.timeTrail) {
			// Time-trail mode arms mode 2 so the first eligible piece switches on its
			// checkPointMode2 object.
			timeTrailMode2 = true;
		}
		foreach (RoadPart part in parts) {
			// Parks every piece 5000 units up, out of the way, before pieces 0 and 1 are placed
			// again.
			part.selfTransform.position = new Vector3 (0, 5000, 0);
		}
		unloadTraffic ();
		for (int i=0; i<lanes.Length; i++) {
			lanes [i].pathPoints.Clear ();
		}
		countVehicle = 0;
		currentPartIndex = 0;
		lastIndexPart = 1;
		nextPartIndex = 1;
		pathTurned = false;
		checkPointStartBool = false;
		checkPointBool = false;

		parts[0].transform.position = new Vector3 (0, 0, -30);
		parts[0].transform.rotation = Quaternion.identity;
		parts[1].transform.position =parts[0].endPoint.transform.position ;
		parts[1].transform.rotation = Quaternion.identity;

		parts[0].randomizerObject.SetActive(true);
		parts[1].randomizerObject.SetActive(true);
	
		checkPointTimer = 0;
		checkPointCounter = 1;
		start ();
	}

	public void startCheckPoint(){
		if(checkPointStartBool == true || Root.ins.policeIntatiate.timeTrail == true){
			return;
		}
		checkPointStartBool = true;
		checkPointCounter =-2;
		checkPointTimer = 26;
		StartCoroutine(Root.ins.Bike.timeTrailEvent(Root.ins.timeTrailOneText,1));
			
	}
	public void checkPointTrigger(){
		// Runs while the counter is below 12, with a time set by bike. After that the checkpoint
		// run ends.
		if(checkPointCounter<3*4){
			if (Root.ins.game.bikeIDUsed == 1) {
				checkPointTimer = 19;
			} else if (Root.ins.game.bikeIDUsed == 2) {
				checkPointTimer = 18.5f;
			} else {
				checkPointTimer = 19.5f;
			}
		} else {
			checkPointTimer = 0;
			checkPointStartBool = false;
		}
	}
	public void checkPointMode2(){
		checkPointCounter = 1;
		// Never goes below 3; a lower nitroDensity makes Nitro pickups more frequent in RoadPart.
		if (instance.nitroDensity > 3) {
			instance.nitroDensity--;
		}
		if (checkPointTimer == 0) {
			checkPointTimer = checkPointTimerMode2;
			StartCoroutine (Root.ins.Bike.startTimerMode2());
		}
		// Goes down only while above 35, so it settles at 35 for steps of 1 or 1.5 and at 34 for
		// steps of 2 (50 to 36 to 34).
		if (checkPointTimerMode2 > 35) {
			if (Root.ins.game.bikeIDUsed == 1) {
				checkPointTimerMode2 -= 1.5f;
			} else if (Root.ins.game.bikeIDUsed == 2) {
				checkPointTimerMode2 -= 2f;
			} else {
				checkPointTimerMode2 -= 1;
			}
		}
		checkPointTimer = checkPointTimerMode2;
	}
	public void chekPointDieCondition(){
		Root.ins.character.Hit (false,6f);
		checkPointTimer = 0;
		StartCoroutine(Root.ins.Bike.inGameTextDisplay (Root.ins.timeTrailOneDieText,true,false,1,1));
	}
	private void unloadTraffic(){
		// Finishes only because despawn takes each vehicle out of vehicleHolder.
		while (vehicleHolder.childCount > 0) {
			Root.ins.vehiclePool.despawn(vehicleHolder.GetChild(0));
		}
	}
}
