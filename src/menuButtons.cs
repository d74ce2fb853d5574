/*
 * Menu button handlers: save the VR choice in PlayerPrefs before starting the game, and pass
 * brightness changes to the menu.
 */
using UnityEngine;

public class menuButtons : MonoBehaviour {
	
	public void playVR(){
		// Written before playGame so the VR setting is stored when the game starts.
		PlayerPrefs.SetInt("Pref_VRmode", 1);
		Menu.ins.playGame();
	}
	public void playNormal(){
		PlayerPrefs.SetInt("Pref_VRmode", 0);
		Menu.ins.playGame();
	}
	public void reduceBrightness(){
		Menu.ins.reduceBrightness();
	}
	public void increaseBrightness(){
		Menu.ins.increaseBrightness();
	}

}
