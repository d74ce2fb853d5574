/*
 * Shows the game-mode choice after bike selection. It dims or restores the showroom with sprite
 * fades, toggles the side collider's layer, and shows a time-trial purchase option if that mode is
 * not owned. Choosing a mode sets the game mode and restores the crosshair.
 */
using UnityEngine;

public class modeSelection : MonoBehaviour {
	
	public GameObject bikes;
	public GameObject Env;
	public GameObject modes;
	public GameObject textBikeSelect;
	public GameObject sideCollider;
	public GameObject blackOut;
	public GameObject timeTrailBuy;
	public Animation GearAnim;
	public Animation gameMOde;
	public tk2dSprite crossHair;
	public Material showRoom;
	public Color normal;
	public Color selected;
	bool canGo;
	
	public void showModes(){
		sideCollider.SetActive(true);
		GearAnim.Stop ();
		gameMOde.Play ();
		// The buy option shows only while the time-trial mode is not owned.
		if(!Root.ins.Prefs.modeTime){
			timeTrailBuy.SetActive(true);
		}
		else{
			timeTrailBuy.SetActive(false);
		}
		// Every child of this object is a mode option, shown here and hidden by HideModes.
		for(int i =0;i<transform.childCount;i++)
			transform.GetChild(i).gameObject.SetActive(true);
	}
	
	public void setEnvBalck(){
		// Moves the side collider to layer 8 while dimmed; setEnvSame puts it back on layer 0.
		sideCollider.layer = 8;
		for(int i =0;i<blackOut.transform.childCount;i++)
			Root.ins.animations.fadeIn(blackOut.transform.GetChild(i).GetComponent<tk2dSprite>(),0.5f,false);
	}
	
	public void setEnvSame(){
		GearAnim.Play ();
		sideCollider.layer = 0;
		for(int i =0;i<blackOut.transform.childCount;i++)
			Root.ins.animations.fadeOut(blackOut.transform.GetChild(i).GetComponent<tk2dSprite>(),0.5f,false);
	}
	
	void OnEnable(){
		onEnabledWork();
	}
	public void onEnabledWork(){
		// Restores the showroom and plays the gear animation, then hides the options until
		// showModes is called.
		setEnvSame();
		GearAnim.Play ();
		HideModes();
		
	}
	public void HideModes(){
		for(int i =0;i<transform.childCount;i++)
			transform.GetChild(i).gameObject.SetActive(false);
	}
	public void onFocusEnter()
	{
		crossHair.color=Color.clear;
	}
	
	public void onFocusExit()
	{
		crossHair.color=Color.white;
	}
	
	public void modeChangeSingle()
	{
		crossHair.color=Color.white;
		Root.ins.game.mode=GameManager.gameMode.singleSide;
	}
	
	public void modeChangeDouble()
	{
		crossHair.color=Color.white;
		Root.ins.game.mode=GameManager.gameMode.doubleSide;
	}

	public void modeChangeTime(){
		crossHair.color=Color.white;
		Root.ins.game.mode=GameManager.gameMode.timeTrail;
	}
}
