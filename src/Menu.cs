/*
 * Sets up the start menu. It creates the brightness (100) and VR mode (1) prefs if they are
 * missing, then previews the saved brightness. playGame loads "Main" in the background and holds
 * activation until loading reaches 0.9. The brightness buttons step by 10 within 10–100, and each
 * step saves the pref and darkens an overlay sprite.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {

	public static Menu ins;
	float lProgress;

	public tk2dSprite brightnessSprite;
	public tk2dTextMesh brightnessStatus;

	int demoBrightness = 100;
	void Start(){
		ins = this;

		#region PlayerPrefInit
		if(!PlayerPrefs.HasKey("Pref_ScreenBrightness")) {
			PlayerPrefs.SetInt("Pref_ScreenBrightness", 100);
		}

		if(!PlayerPrefs.HasKey("Pref_VRmode")) {
			PlayerPrefs.SetInt("Pref_VRmode", 1);
		}
		#endregion
		demoBrightness = PlayerPrefs.GetInt("Pref_ScreenBrightness");
		previewBrightness ();


	}
	IEnumerator loading_c(){
		AsyncOperation loadingOp = Application.LoadLevelAsync("Main");
		loadingOp.allowSceneActivation = false;


		// With activation held back, Unity stops progress at 0.9 and isDone stays false, so the
		// loop waits for 0.9.
		while (!loadingOp.isDone && loadingOp.progress < 0.9f){
			lProgress = loadingOp.progress;

			yield return null;
		}
		Debug.Log("Loading complete");
		loadingOp.allowSceneActivation = true;
		print (Application.loadedLevelName);
	}

	public void playGame(){
		StartCoroutine(loading_c());
	}

	public void reduceBrightness(){
		demoBrightness -= 10;

		if(demoBrightness <=10){
			demoBrightness = 10;
		}

		previewBrightness ();
	}

	public void increaseBrightness(){
		demoBrightness += 10;

		if(demoBrightness >= 100){
			demoBrightness = 100;
		}

		previewBrightness ();
	}


	public void previewBrightness () {
		brightnessStatus.text = demoBrightness.ToString ();

		// Alpha is 1 minus brightness/100, so 70 gives 0.3 and the minimum of 10 gives 0.9.
		brightnessSprite.color = new Color (0,0,0,1 - demoBrightness / 100f);
		PlayerPrefs.SetInt ("Pref_ScreenBrightness",demoBrightness);
	}
}
