/*
 * Handles Escape as a two-press confirmation. A first press in the garage shows an exit prompt for
 * three seconds, and a second press within that window quits the application. During play, a first
 * press shows a garage prompt for three seconds, and a second press within that window goes to the
 * garage. The prompt coroutines set and clear canExit and canGoGarage, which Update reads, and
 * reSet stops them and clears both flags. Start also subscribes cardBoardClick to
 * controller.btn_a, and the remaining public methods toggle VR mode and distortion correction on
 * Root.ins.CB.
 */
using UnityEngine;
using System.Collections;

public class Buttons : MonoBehaviour
{
    public tk2dSprite exitImage;
    public tk2dSprite garageImage;
    bool canExit = false;
    bool canGoGarage = false;
    /// <summary>
    /// Set once quitting begins, so further Escape presses in the same window do not call
    /// Application.Quit again.
    /// </summary>
    bool quitting = false;
    public GameObject exitImageObj;
    public GameObject garageImageObj;
    void Start()
    {
        controller.btn_a += cardBoardClick;
    }
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && Root.ins.game.inGarage && !canExit)
        {
            // Started by name so that StopAllCoroutines in reSet can cancel it; canExit stays true
            // for its three-second wait.
            StartCoroutine("garageScene");
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && Root.ins.game.inGarage && canExit && !quitting)
        {
            quitting = true;
            Application.Quit();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !Root.ins.game.inGarage && !canGoGarage)
        {
            StartCoroutine("gameScene");
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !Root.ins.game.inGarage && canGoGarage)
        {
            // Second press during play: the prompt fades out quickly and the game switches to the
            // garage. reSet then stops gameScene so it cannot fade the prompt or clear canGoGarage
            // after the switch.
            Root.ins.animations.fadeOut(garageImage, 0.1f, true);
            Root.ins.game.goToGarageFromInGame();
            reSet();
        }

    }

    IEnumerator gameScene()
    {
        garageImageObj.SetActive(true);
        canGoGarage = true;
        Root.ins.animations.fadeIn(garageImage, 0.25f, false);
        yield return new WaitForSeconds(3f);
        Root.ins.animations.fadeOut(garageImage, 0.25f, true);
        canGoGarage = false;
    }
    IEnumerator garageScene()
    {
        exitImageObj.SetActive(true);
        canExit = true;
        Root.ins.animations.fadeIn(exitImage, 0.25f, false);
        yield return new WaitForSeconds(3f);
        Root.ins.animations.fadeOut(exitImage, 0.25f, true);
        canExit = false;
    }

    public void cardBoardClick()
    {
        // Brakes only when the character is moving or the game has just started; otherwise the
        // click is ignored.
        if (!Root.ins.character.isMoving && !Root.ins.game.justStarted)
            return;
        Root.ins.Bike.brakeApply();
    }
    public void switchVR()
    {
        Root.ins.CB.VRModeEnabled = !Root.ins.CB.VRModeEnabled;

    }
    public void switchDistortion()
    {
        if (Root.ins.CB.DistortionCorrection != Cardboard.DistortionCorrectionMethod.None)
        {
            Root.ins.CB.DistortionCorrection = Cardboard.DistortionCorrectionMethod.None;
        }
        else
        {
            Root.ins.CB.DistortionCorrection = Cardboard.DistortionCorrectionMethod.Unity;
        }
    }
    public void reSet()
    {
        StopAllCoroutines();
        canExit = false;
        canGoGarage = false;

    }
}
