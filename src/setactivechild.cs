/*
 * Shows the children of this object one at a time in order, each for timeInterval seconds, then
 * hides them all again. Awake hides every child and makes this object the static instance.
 */
using UnityEngine;
using System.Collections;

public class setactivechild : MonoBehaviour {

	public static setactivechild instance;

	void Awake(){
		instance = this;
		_start();
	}
	void _start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    float timeInterval;
    public void startScript(float _timeInterval=1)
    {
        timeInterval = _timeInterval;
        StartCoroutine("_startScript");
    }
    IEnumerator _startScript()
    {
        // Yields once before the first child is shown.
        yield return new WaitForSeconds(0); 
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
            // With three children and an interval of 1, each shows for about one second, about
            // three seconds in all.
            yield return new WaitForSeconds(timeInterval);
            transform.GetChild(i).gameObject.SetActive(false);
        }
        _start();
    }
    public void reset()
    {
        // Stops any running sequence so that it cannot re-show a child after the hide below.
        StopAllCoroutines();
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
