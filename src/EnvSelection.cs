/*
 * Drives the environment selection screen. showEnv stops mazineAnim, plays EnvAnim and turns on
 * every child, while HideEnv, which also runs on each enable, stops EnvAnim and turns them off.
 * The focus handlers hide the crosshair while it is gazed at, and envDesert and envSnow store the
 * choice on the game manager.
 */
using UnityEngine;

public class EnvSelection : MonoBehaviour {

    public GameObject env;
    public GameObject mode;
	public GameObject textBikeSelect;
	public tk2dSprite crossHair;

	public Animation EnvAnim, mazineAnim;

	// Use this for initialization
	void Start () {
	
	}

	public void showEnv(){
		mazineAnim.Stop ();
		EnvAnim.Play ();
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild (i).gameObject.SetActive (true);
		}
	}

	void  OnEnable(){
		HideEnv ();
	}

	public void HideEnv(){
		EnvAnim.Stop ();
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild (i).gameObject.SetActive (false);
		}
	}




	public void onFocusEnter(){
		crossHair.color = Color.clear;

	}

	public void onFocusExit(){
		crossHair.color = Color.white;
	}

	public void envDesert(){

		crossHair.color = Color.white;
		Root.ins.game.env = GameManager.Env.Desert;
	}

	public void envSnow(){
		crossHair.color = Color.white;
		Root.ins.game.env = GameManager.Env.Snow;
	}

}
