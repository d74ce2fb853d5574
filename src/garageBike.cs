/*
 * Handles bike choice in the garage. Gazing at a bike plays a sound and hides the crosshair.
 * Selecting an owned bike starts the ride, and selecting a locked one shows a buy prompt and dims
 * the showroom. Enabling the object hides the prompt again.
 */
using UnityEngine;

public class garageBike : MonoBehaviour {
	
	Animation anim;
	public Transform rootBikes;
	public tk2dSprite crossHair;
	public tk2dTextMesh buyNow;
	public GameObject mode;
	public GameObject buyNowCall;
	public GameObject blackOut;
	public Collider[] bikes;
	public AudioClip sound;
	bool canGo;
	public Material showRoom;
	public Material Pooster;
	public Material bikeSelf;
	Material material;
	public Color showroomColor;
	public Color colorDull;
	
	public void bikeFocused(int bikeId)
	{
		// canGo is cleared here and set only by checkForAvailbilty.
		canGo=false;
		// The bikeId argument is not read; every bike plays the same clip.
		Root.ins.audioHandler.random.clip=sound;
		Root.ins.audioHandler.random.Play();
		crossHairDisappear();
	}	
	public void crossHairDisappear(){
		crossHair.color=Color.clear;
	}
	
	public void crossHairappear(){
		crossHair.color=Color.white;
	}
	
	public void bikeOutFocused()
	{
		crossHairappear();
	}
	
	public void bikeSelected(int bikeId)
	{
		checkForAvailbilty(bikeId);
		if(canGo)
		{
			crossHair.color=Color.white;
			Root.ins.game.bikeIDUsed = bikeId;
			Root.ins.game.startRide();
		}
	}
	
	void OnEnable()
	{
		fadeOutBuyNow();
	}
	
	public void setEnvBlack(){
		showRoom.color=colorDull;
		Pooster.color=colorDull;
	}
	public void setEnvSame(){
		showRoom.color=showroomColor;
		Pooster.color=Color.white;
	}
	void checkForAvailbilty(int bikeId)
	{
		if(bikeId==1){
			canGo=true;
		}
		else if(bikeId==2 && Root.ins.Prefs.bike2 || bikeId ==3 && Root.ins.Prefs.bike3){
			canGo=true;
		}
		else{
			buyNowCall.SetActive(true);
			// The fade-in and dimming run only when the prompt is fully transparent, not while it
			// is shown or still fading.
			if(buyNow.color.a==0){
				Root.ins.animations.fadeIn(buyNow,0.75f);
				setEnvBlack();
			}
		}
	}
	public void fadeOutBuyNow(){
		if(buyNow!=null){
			// Length 0.01 gives one fade step of about 0.033s before the prompt is deactivated.
			Root.ins.animations.fadeOut(buyNow,0.01f,true);
			setEnvSame();
		}
	}
	public void buyNowBike(string element){
		// Starts an in-app purchase through OpenIAB for the given product string.
		OnePF.OpenIAB.purchaseProduct(element);
	}
}
