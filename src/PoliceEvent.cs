/*
 * Raises police pursuit through star levels. start() clears the flags and starts a 30 s timer.
 * When it fires, starsUpgrade activates the police and moves to a higher level, or retries after
 * another 30 s during nitro or a checkpoint. At four stars it launches the second time trail
 * instead, which timeTrailOff ends after 40 s, dropping back to one star and restarting the timer.
 */
using UnityEngine;
using System.Collections;

public class PoliceEvent : MonoBehaviour
{
    [HideInInspector]
    public bool policeActivated;
    [HideInInspector]
    public bool policeStation;
    [HideInInspector]
    public bool policeFollwoing;
    [HideInInspector]
    public bool canGoForward;
    [HideInInspector]
    public bool dualAttack;
    [HideInInspector]
    public bool barricates;
    [HideInInspector]
    public bool timeTrail;

    [HideInInspector]
    public int closeCalls;
    /// <summary>
    /// Set per star level: 3 at the zero and one levels, 4 at two and three.
    /// </summary>
    [HideInInspector]
    public int closeCallsLimit = 3;

    [HideInInspector]
    public int bikeAudioIndex = 1;


    public enum Stars
    {
        zero,
        one,
        two,
        three,
        four
    }
    /// <summary>
    /// The current level. starsUpgrade reads it to pick this escalation, then sets the next one.
    /// </summary>
    Stars stars;

    public GameObject policeVanInstance;
    public GameObject policeVanInstanceduo;

    public void start()
    {
        bikeAudioIndex = 1;
        stars = Stars.zero;
        closeCalls = 0;
        policeActivated = false;
        policeStation = false;
        policeFollwoing = false;
        canGoForward = false;
        barricates = false;
        dualAttack = false;
        StartCoroutine("startTimer");
    }
    /// <summary>
    /// After 30 s, close calls are reset and an escalation is tried.
    /// </summary>
    IEnumerator startTimer()
    {
        yield return new WaitForSeconds(30);
        closeCalls = 0;
        starsUpgrade();
    }
    public void starsUpgrade()
    {
        if (Root.ins.game.mode == GameManager.gameMode.timeTrail)
        {
            return;
        }

        // Nothing escalates while a pursuit is active or a time trail runs. The timer is not
        // restarted on this path; eventStopped and timeTrailOff restart it.
        if (policeActivated || timeTrail) return;

        // During nitro or a checkpoint, the escalation is postponed by another 30 s.
        if (Root.ins.Bike.bikeState == Bike.bikeStates.Nitro || RoadManager.instance.checkPointStartBool)
        {
            StartCoroutine("startTimer");
            return;
        }

        // Stops pending timers so no second escalation fires while this one runs.
        StopAllCoroutines();

        switch (stars)
        {
            case Stars.zero:
                closeCallsLimit = 3;
                canGoForward = false;

                makePoliceActive();
                // Two separate 1-in-3 rolls give three stars with chance 1/3, two stars with 2/9
                // and one star with 4/9.
                if (UnityEngine.Random.Range(0, 3) == 1)
                    stars = Stars.three;
                else if (UnityEngine.Random.Range(0, 3) == 1)
                    stars = Stars.two;
                else
                    stars = Stars.one;
                break;
            case Stars.one:
                closeCallsLimit = 3;
                canGoForward = true;
                stars = Stars.two;
                makePoliceActive();
                break;
            case Stars.two:
                closeCallsLimit = 4;
                canGoForward = false;
                dualAttack = true;
                makePoliceActive();
                stars = Stars.three;
                break;
            case Stars.three:
                makePoliceActive();
                closeCallsLimit = 4;
                barricates = true;
                canGoForward = false;
                dualAttack = false;
                stars = Stars.four;
                break;
            // Four stars brings no pursuit. The second time trail starts, item counting restarts
            // and all pursuit flags are cleared.
            case Stars.four:
                timeTrail = true;
                StartCoroutine(Root.ins.Bike.timeTrailEvent(Root.ins.timeTrailTwoText, 2));
                Root.ins.game.itemCollected = 0;
                Root.ins.game.collectibleItem1 = true;
                policeActivated = false;
                policeStation = false;
                policeFollwoing = false;
                canGoForward = false;
                barricates = false;
                dualAttack = false;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Ends time trail 2 after 40 s. It drops to one star, raises the bike's top speed by 20 and
    /// restarts the 30 s timer. With fewer than 4 items collected, the character is hit and the
    /// fail text stays without fading out.
    /// </summary>
    public IEnumerator timeTrailOff()
    {
        yield return new WaitForSeconds(40);
        timeTrail = false;
        Root.ins.game.collectibleItem1 = false;
        stars = Stars.one;
        Root.ins.Bike.topSpeed += 20;

        StartCoroutine("startTimer");
        if (Root.ins.game.itemCollected < 4)
        {
            Root.ins.character.Hit(false, 6f);
            StartCoroutine(Root.ins.Bike.inGameTextDisplay(Root.ins.timeTrailTwoDieText, true, false, 1, 1));
        }
        else
        {
            StartCoroutine(Root.ins.Bike.inGameTextDisplay("Time Trail Completed", true, true, 1, 1));
        }


    }
    public void collectAbleItem()
    {
        Root.ins.game.itemCollected++;

    }
    public void makePoliceActive()
    {
        policeActivated = true;
        policeStation = true;
    }

    /// <summary>
    /// Clears the flags and all coroutines, including the escalation timer, and hides both vans.
    /// start() is needed before escalation begins again.
    /// </summary>
    public void stopPolice()
    {
        timeTrail = false;
        policeActivated = false;
        policeStation = false;
        policeFollwoing = false;
        canGoForward = false;
        dualAttack = false;
        closeCalls = 0;
        StopAllCoroutines();

        policeVanInstance.SetActive(false);
        policeVanInstanceduo.SetActive(false);
    }

    /// <summary>
    /// Ends one pursuit but keeps escalating: restarts the 30 s timer and disables the main van
    /// after 4 s.
    /// </summary>
    public void eventStopped()
    {
        StartCoroutine("startTimer");
        policeActivated = false;
        policeStation = false;
        policeFollwoing = false;
        dualAttack = false;
        closeCalls = 0;
        StartCoroutine(Root.ins.game.disableSelf(policeVanInstance, 4f));


    }

    /// <summary>
    /// Four stars means a time trail, so no van appears. The second van joins only when dualAttack
    /// is set, which happens at the two-star escalation.
    /// </summary>
    public void makePoliceFollow()
    {
        if (stars == Stars.four)
        {
            return;
        }

        policeVanInstance.SetActive(true);

        if (dualAttack)
        {
            policeVanInstanceduo.SetActive(true);
        }
    }
}
