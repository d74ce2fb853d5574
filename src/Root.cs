using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the scene's shared parts; other scripts reach them through Root.ins.
/// </summary>
public class Root : MonoBehaviour {

	public static Root ins;

	// Seconds RoadPartManager waits between moves: zero moves its parts once a frame.
	public static float nw;

	public Character character;
	public AnimationsLibrary animations;
	public GameManager game;
	public Bike Bike;
	public CharacterHead chartcterHead;
	public PoliceEvent policeIntatiate;
	public AudioLibrary audioHandler;
	public Pool vehiclePool;
	public Pool objectsPool;
	public Pool commonPool;
	public FOT fot;
	public playerPrefs Prefs;
	public Cardboard CB;

	public string timeTrailOneText = "Checkpoint run! Reach each checkpoint in time";
	public string timeTrailTwoText = "Collect 4 alarms in 40 seconds";
	public string timeTrailOneDieText = "Time is up!";
	public string timeTrailTwoDieText = "Trail failed!";

	void Awake(){
		ins = this;
	}
}
