/*
 * Plays a police van drive-in. The van and tyre animations run for half the clip length and stop.
 * After another third of the clip length the police are made to follow, and every coroutine here
 * ends, including the blue-red light flashing.
 */
using UnityEngine;
using System.Collections;

public class PoliceCarDemo : MonoBehaviour {
    public static PoliceCarDemo instance;
    public Animation PoliceVan;
    public Animation tyre1, tyre2;

    private Vector3 defaultPostion;
    public Transform tranformPostion;

    private float animLength;

    public  LensFlare flashLight;

	// Use this for initialization
	void Awake () {
        instance = this;
        // The start position is kept so OnEnable can put the van back each time it is shown.
        defaultPostion = tranformPostion.localPosition;
	}

    public void start()
    {
        this.PoliceVan.Play();
        tyre1.Play();
        tyre2.Play();
        animLength = this.PoliceVan.GetClip("PoliceVan").length;
        StartCoroutine("PoliceVanStart");
        StartCoroutine("lightingEffect");
    }
    void OnEnable()
    {
        tranformPostion.localPosition = defaultPostion;
    }
	
    IEnumerator lightingEffect()
    {
        flashLight.brightness = .55f;
        while (true)
        {
            flashLight.color = Color.blue;
            yield return new WaitForSeconds(1f);
            flashLight.color = Color.red;
            yield return new WaitForSeconds(1f);
        }
    }
	IEnumerator PoliceVanStart()
    {
        // For example, a 6 s clip stops at 3 s and hands over to the police follow 2 s later.
        yield return new WaitForSeconds(animLength / 2);
        stopAnim();

        yield return new WaitForSeconds(animLength / 3 );
        Root.ins.policeIntatiate.makePoliceFollow();
        StopAllCoroutines();

    }
    public void reSetPoliceVanDemo()
    {
        // Halts the drive-in sequence and the light flashing, but leaves any running animations as
        // they are.
        StopAllCoroutines();
    }

    public void stopAnim()
    {
        this.PoliceVan.Stop();
        tyre1.Stop();
        tyre2.Stop();
    }
}
