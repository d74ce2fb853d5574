using UnityEngine;
using System.Collections;

public class blinkChildren : MonoBehaviour {
	// Use this for initialization
	IEnumerator Start () {
		// Each child in turn is hidden, then shown again one second later, so n children take n
		// seconds.
		for(int i =0;i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(false);
			yield return new WaitForSeconds(1);
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
