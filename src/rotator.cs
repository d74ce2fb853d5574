/*
 * Turns follower about Y toward parent's Y angle. follow starts a 60-step catch-up unless one is
 * already running. unFollow marks a one-second cool-down through isCoolingDown and clears
 * isFollowing. eulerLerp interpolates across the 0/360 seam.
 */
using UnityEngine;
using System.Collections;

public class rotator : MonoBehaviour {

	public float smoothFactor;
	public Transform parent;
	public Transform follower;

	public bool isFollowing = false;
    public bool isCoolingDown = false;
    public void follow()
    {
		if(isFollowing) {
            return;
        }
        isFollowing = true;
        StartCoroutine(reachToAngle());

    }

    IEnumerator followingAngle()
    {
        while (isFollowing || isCoolingDown)
        {
            follower.eulerAngles = new Vector3(0, eulerLerp(follower.eulerAngles.y, parent.eulerAngles.y, smoothFactor), 0);
            yield return null;
        }
    }
    IEnumerator reachToAngle()
    {
        // The target is read once, so parent turning during the 60 steps is not tracked.
        float finalAngle = parent.eulerAngles.y;
        for (int i = 0; i < 60; i++)
        {
            // t rises from 0 to 59/60 and is applied to the remaining gap each step, so the gap
            // shrinks faster than linearly over about 1.2 s of waits.
            follower.eulerAngles = new Vector3(0, eulerLerp(follower.eulerAngles.y, finalAngle, (float)i / 60), 0);
            yield return new WaitForSeconds(0.02f);
        }
		isFollowing = false;
    }

	public void unFollow(){
        StartCoroutine(unfollowingAngle());
	}
    IEnumerator unfollowingAngle()
    {
        isCoolingDown = true;
        isFollowing = false;
        yield return new WaitForSeconds(1);
        isCoolingDown = false;

		if(!isFollowing){
			StopCoroutine(followingAngle());
		}
    }
    float eulerLerp(float from, float to, float t)
    {
        // Shifts from across the seam: eulerLerp(350, 10, 0.5) moves from to -10 and returns 0,
        // instead of turning back through 180.
        if (from <= 360 && from >= 270 && to <= 90 && to >= 0)
        {
            from = 0 - (360 - from);
        }
        if (from <= 90 && from >= 0 && to <= 360 && to >= 270)
        {
            from = 360 + from;
        }
        t = Mathf.Clamp01(t);
        return from + (to - from) * t;
    }

	public void doNothing(){

	}

}
