/*
 * Caches owned bikes, the time-trial mode and the first-run flag from PlayerPrefs. prefsChange
 * writes a value for a product or event string and re-reads the cache, and it can briefly show a
 * message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class playerPrefs : MonoBehaviour {

	[HideInInspector]
	public bool bike2;
	[HideInInspector]
	public bool bike3;
	[HideInInspector]
	public bool modeTime;
	public tk2dTextMesh message;
	static Dictionary<string, int> di;
	
	void Start()
	{
		_check();
	}
	/// <summary>
	/// Only ever sets flags to true, so an owned item stays owned for the object's lifetime.
	/// </summary>
	void _check(){
		if(PlayerPrefs.HasKey("bike2")){
			if(PlayerPrefs.GetInt("bike2")==1){
				bike2=true;
			}
		}
		if(PlayerPrefs.HasKey("bike3")){
			if(PlayerPrefs.GetInt("bike3")==1){
				bike3=true;
			}
		}
		if(PlayerPrefs.HasKey("modeTime")){
			if(PlayerPrefs.GetInt("modeTime")==1){
				modeTime=true;
			}
		}
		// firstTime is true on the game only while the FirstTime key is absent.
		if(PlayerPrefs.HasKey("FirstTime")){
			Root.ins.game.firstTime=false;
		}
		else{
			Root.ins.game.firstTime=true;
		}
	}
	public void prefsChange(string element,bool showMessage = false){
		if(element == "bike_ride_blue_bike"){
			PlayerPrefs.SetInt("bike2",1);
		}
		else if(element == "bike_ride_orange_bike"){
			PlayerPrefs.SetInt("bike3",1);
		}
		else if(element == "bike_ride_time_trail"){
			PlayerPrefs.SetInt("modeTime",1);
		}
		else if(element=="firsttime"){
			PlayerPrefs.SetInt("FirstTime",1);
		}
		
		// Runs even when the element matched nothing, in which case nothing was written.
		_check();
		if(showMessage){
			StartCoroutine("messageShow");
		}
	}
	
	IEnumerator messageShow(){
		Root.ins.animations.fadeIn(message,1);
		// The wait starts with the 1s fade-in, so the message stays fully visible about 1s and
		// then fades out over 0.5s.
		yield return new WaitForSeconds(2);
		Root.ins.animations.fadeOut(message,0.5f);
	}
}
