using UnityEngine;

public class EventHelper : MonoBehaviour {

	public bool eventCompleted;
	public Transform[] triggers; //set these triggers to false at start

	public bool replayable;
	
	void Start()
	{
		foreach(Transform t in triggers)
			t.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Turns on only the listed triggers and turns all others off; a null list turns them all off.
	/// </summary>
	public void triggersNeeded(int[] indexes)
	{
		//disable the ones that were already active
		foreach(Transform t in triggers)
			t.gameObject.SetActive(false);
		
		//enable the ones we need
		if(indexes != null)
			foreach(int index in indexes)
				triggers[index].gameObject.SetActive(true);

	}


}
