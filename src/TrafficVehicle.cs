/*
 * Drives a pooled traffic vehicle along the road's lane path points. start() resets its lane and
 * trigger state and launches move, which lerps to the next path point, may pick a new lane, then
 * restarts itself. Running out of path points or touching a trafficLimiter returns the vehicle to
 * the pool. Close calls reported through reportAdrenaline feed the character's adrenaline and the
 * police close-call count. Objects named Fuel(Clone) have no tyre animations, and v11(Clone) has a
 * third tyre.
 */
using UnityEngine;
using System.Collections;

public class TrafficVehicle : MonoBehaviour
{	
	//move parameters
	public float speed;
	public int lane;
	public int leftMostRightLane = 1;

	//control variables
	public GameObject[] triggers;
	public Transform rayCast;
	LayerMask mask;

	//indicators
	public GameObject Indicatorleft;
	public GameObject Indicatorright;
	public GameObject jumpReSetting;
	
	//Based on control variables
	bool stopMovement;

	//resources to control
	public Animation tyre1;
	public Animation tyre2;
	public Animation tyre3;

	int currentLane = 0;
	int previousLane = 0;
	public Transform currentPathPoint;
	public Transform nextPathPoint;
	Vector3 nextPostion = Vector3.zero;
	Vector3 currentPostion = Vector3.zero;
	
	void OnEnable(){}

	void OnDisable()
	{
		// The string form matches how move is started, so this stops the running segment.
		StopCoroutine("move");
		if(name != "Fuel(Clone)")
		{
			tyre1.Stop();
			tyre2.Stop();
			if(name=="v11(Clone)")
				tyre3.Stop();
		}
	}

	public void start(int _lane, Transform _pathPoint)
	{
		for(int i = 0; i < triggers.Length; i++)
			triggers[i].SetActive(true);
		lane = _lane;
		stopMovement = false;
		currentLane = _lane;
		previousLane = _lane;
		currentPathPoint = _pathPoint;
		currentPostion = transform.position;
		StartCoroutine("move");
		Indicatorleft.SetActive(false);
		Indicatorright.SetActive(false);
		// Set after move starts; move first yields inside its lerp loop before its first
		// SphereCast reads mask.
		mask = Root.ins.game.trafficLayer;
		if(name == "Fuel(Clone)")
			return;

		tyre1.Play();
		tyre2.Play();
		if(name == "v11(Clone)")
			tyre3.Play();
	}

	IEnumerator move()
	{
		RoadManager road = Root.ins.game.road;
		try{
			// Indexes the old lane's list but reads the new lane's list, so after a switch from
			// lane 1 at index 4 the target is lane 2's point 5.
			nextPathPoint = road.lanes[currentLane].pathPoints[road.lanes[previousLane].pathPoints.IndexOf(currentPathPoint) + 1];

		}catch{
			// Any failure here, such as stepping past the last path point, despawns the vehicle.
			Root.ins.vehiclePool.despawn(transform);
			yield break;
		}
		
		if(currentLane == previousLane && Random.Range(0, 2) == 1)
		{
			float diversion = Random.Range(-1,2); //diversion will be -1, 0 or 1
			nextPostion = new Vector3(nextPathPoint.position.x + diversion, nextPathPoint.position.y, nextPathPoint.position.z);
		}
		else
			nextPostion = nextPathPoint.position;
		
		
		float time = 6.0f;
		// 240 steps of at least 0.01s and at least one frame each, so a segment takes 2.4s or
		// more, paced by frame rate.
		int	l = (int)(time * 40);
		for(int i = 1; i < l+1; i++) {
			if(stopMovement)
				break;
			transform.position = Vector3.Lerp(currentPostion, nextPostion, i / (float) l);
			transform.rotation = Quaternion.Lerp(currentPathPoint.transform.rotation, nextPathPoint.transform.rotation,i / (float)l);
			yield return new WaitForSeconds(0.01f);
		}
		
		currentPathPoint = nextPathPoint;
		currentPostion = nextPostion;
		// Only currentLane changes below, so the next segment still finds its index in this lane's
		// list.
		previousLane = currentLane;
		
		
		// Lane changes happen on about one segment in six, and only while the game allows
		// switching.
		if(Random.Range(0, 6) == 0 && Root.ins.game.switchLane)
		{
			if(Root.ins.game.mode == GameManager.gameMode.singleSide)
			{
				if(currentLane == 1 || currentLane == 3)
				{
					RaycastHit hit;
					// A 2-unit sphere cast 20 units to the side on the traffic layer; the lane
					// changes only if nothing is hit.
					if(!Physics.SphereCast(transform.position, 2.0f, -transform.right, out hit, 20f, mask))
					{
						StartCoroutine(IndicatorGlow(Indicatorleft));
						currentLane--;
					}
				}
				else
				{
					RaycastHit hit;
					if(!Physics.SphereCast(transform.position, 2.0f , transform.right, out hit, 20f, mask))
					{
						StartCoroutine(IndicatorGlow(Indicatorright));
						currentLane++;
					}
				}


			}
			else
			{
				// In this mode, lanes 0 and 3 cast along -transform.right and lanes 1 and 2 along
				// transform.right. Lanes 0 and 2 step up a lane and lanes 1 and 3 step down.
				if(currentLane == 0 || currentLane == 3)
				{
					RaycastHit hit;
					if(!Physics.SphereCast(transform.position, 2.0f, -transform.right, out hit, 20f, mask))
					{
						if(currentLane == 0)
						{
							StartCoroutine(IndicatorGlow(Indicatorright));
							currentLane++;
						}
						else
						{
							StartCoroutine(IndicatorGlow(Indicatorleft));
							currentLane--;
						}
					}
				}
				else
				{
					RaycastHit hit;
					if(!Physics.SphereCast(transform.position, 2.0f, transform.right, out hit, 20f, mask))	
					{
						if(currentLane == 2)
						{
							StartCoroutine(IndicatorGlow(Indicatorright));
							currentLane++;
						}
						else
						{
							StartCoroutine(IndicatorGlow(Indicatorleft));
							currentLane--;
						}
					}
				}

			}
		}
		
		// A stopped vehicle finishes its segment bookkeeping but does not start another.
		if(!stopMovement)
			StartCoroutine("move");
	}
	
		
	IEnumerator IndicatorGlow(GameObject indicator)
	{
		// Three blinks of 0.5s on and 0.25s off, 2.25s in all.
		for(int i = 0; i < 3; i++)
		{
			indicator.SetActive(true);
			yield return new WaitForSeconds(0.5f);	
			indicator.SetActive(false);
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("trafficLimiter"))
		{
			// Clears the stop flag before the object returns to the pool.
			stopMovement = false;
			Root.ins.vehiclePool.despawn(transform);			
		}
	}

	public void reportAdrenaline(int points)
	{
		// Disabling the triggers makes a vehicle report once until start() enables them again.
		for(int i = 0; i < triggers.Length; i++)
			triggers[i].SetActive(false);
		Root.ins.character.adrenalineEarned(points);
		Root.ins.policeIntatiate.closeCalls += points;
		// For example, a limit of 10 with 8 calls plus 3 points reaches 11 and raises the stars,
		// unless police are already active.
		if(Root.ins.policeIntatiate.closeCalls >= Root.ins.policeIntatiate.closeCallsLimit && !Root.ins.policeIntatiate.policeActivated)
		{
			Root.ins.policeIntatiate.starsUpgrade();
		}
	}

	public void stopVehicle()
	{
		stopMovement = true;
		if(name == "Fuel(Clone)")
			return;
		tyre1.Stop();
		tyre2.Stop();
		if(name == "v11(Clone)")
			tyre3.Stop();
	}	
}
