/*
 * Fills and clears one road piece. randomize spawns pooled decorations into holder children and
 * may put one special object on the pieces named p1 (0) to p1 (2). It also hands the piece's lane
 * path points to RoadManager's shared lanes, switches on checkpoint objects by RoadManager's
 * counters, and spawns vehicles with a chance set by trafficDensitySet. empty takes the path
 * points back and returns the decorations to the pool. The lane lists themselves come from
 * assignLanes.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadPart : MonoBehaviour
{
	public GameObject desertEnv;
	public GameObject snowEnv;
	
	public RoadManager manager;
	public Transform selfTransform;
	public RoadManager.Lane[] lanes;
	
	public GameObject randomizerObject;

	public GameObject checkPointStarter;
	public GameObject checkPoint;

	public GameObject trafficLanes;
	public GameObject checkPointMode2;
	
	/// <summary>
	/// Variant counts: an index from 0 to the count minus one is formatted as two digits, so
	/// railingsAvailable 2 yields desert_railing_00 or desert_railing_01.
	/// </summary>
	public int farObjectsAvailable = 1;
	public Transform farObjectHolders;

	public int railingsAvailable = 2;
	public Transform railingHolders;

	public int nearObjectsAvailable = 3;
	public Transform nearObjectHolders;

	public int fillersAvailable = 7;
	public Transform fillerHolders;

	public Transform endPoint;

	public Transform snowEnvVariation;

	/// <summary>
	/// One-based lane left without vehicles. A railway crossing sets 4, which skips lane index 3;
	/// 10 skips no lane unless there are at least ten.
	/// </summary>
	private int stopTrafficInlane;

	public Transform lanesHolder;

	public void randomize()
	{
		stopTrafficInlane = 10;
		Pool vehiclePool = Root.ins.vehiclePool;
		Pool objectsPool = Root.ins.objectsPool;

		trafficDensitySet ();

		// The areaName test is part of the loop condition, so snow pieces get no railings.
		for (int i = 0; i < railingHolders.childCount && manager.areaName == "desert"; i++)
		{
			int randomnObjecIndex = Random.Range (0, railingsAvailable);
			objectsPool.spawn (manager.areaName + "_railing_" + randomnObjecIndex.ToString ("00"), Vector3.zero, railingHolders.GetChild (i), true, Vector3.zero);
		}

		// Per holder, the order of choice is barricade, then police station, then railway
		// crossing, then a one-in-five desert object. A barricade clears policeStation, so a
		// station cannot follow it.
		for (int i = 0; i < nearObjectHolders.childCount; i++)
		{
			bool barricatesPlaced = false;
			if (Root.ins.policeIntatiate.policeStation == true && Root.ins.policeIntatiate.barricates == true && Root.ins.policeIntatiate.policeActivated == true) {
				if (name == "p1 (0)" || name == "p1 (1)" || name == "p1 (2)") {
					Root.ins.policeIntatiate.policeStation = false;
					Root.ins.policeIntatiate.eventStopped ();
					objectsPool.spawn ("PoliceBarricates", Vector3.zero, nearObjectHolders.GetChild (i), true, Vector3.zero);
					barricatesPlaced = true;
				}
			}
			if (!barricatesPlaced && Root.ins.policeIntatiate.policeStation == true && Root.ins.Bike.bikeState != Bike.bikeStates.Nitro && Root.ins.policeIntatiate.policeActivated == true) {
				if (name == "p1 (0)" || name == "p1 (1)" || name == "p1 (2)") {
					Root.ins.policeIntatiate.policeStation = false;
					objectsPool.spawn (manager.areaName + "_PoliceStation", Vector3.zero, nearObjectHolders.GetChild (i), true, Vector3.zero);
					// Leaves the whole holder loop, so later holders get no decoration.
					break;
				}
			}
			if (!barricatesPlaced && Root.ins.game.railwayCrossing == true && !Root.ins.policeIntatiate.policeActivated && !Root.ins.game.firstTime) {
				if(name == "p1 (0)" || name == "p1 (1)" || name == "p1 (2)"){
					Root.ins.game.railwayCrossing = false;
					Root.ins.game.switchLane = false;
					stopTrafficInlane = 4;
					objectsPool.spawn (manager.areaName + "_RailWayObject", Vector3.zero, nearObjectHolders.GetChild (i), true, Vector3.zero);
					// Skips the random object for this holder only.
					continue;
				}
			}
			if (Random.Range (0, 5) == 1 && manager.areaName == "desert" && !barricatesPlaced) {
				int randomnObjecIndex = Random.Range (0, nearObjectsAvailable);
				objectsPool.spawn (manager.areaName + "_nearObject_" + randomnObjecIndex.ToString ("00"), Vector3.zero, nearObjectHolders.GetChild (i), true, Vector3.zero);
			}
		}

		if (manager.areaName == "snow" && 0 < snowEnvVariation.childCount) {
			for (int i = 0; i < snowEnvVariation.childCount; i++) {
				snowEnvVariation.GetChild (i).gameObject.SetActive (false);
			}
			snowEnvVariation.GetChild (Random.Range(0, snowEnvVariation.childCount)).gameObject.SetActive (true);
		}

		// Lanes 0 and 1 are appended in single-side mode and put at the front otherwise; lanes 2
		// and 3 are always appended.
		for (int i = 0; i < 2; i++) {
			if (Root.ins.game.mode == GameManager.gameMode.singleSide) {
				manager.lanes [i].pathPoints.AddRange (lanes [i].pathPoints);
			} else {
				manager.lanes [i].pathPoints.InsertRange (0, lanes [i].pathPoints);
			}
		}
		for (int i = 2; i < 4; i++) {
			manager.lanes [i].pathPoints.AddRange (lanes [i].pathPoints);
		}

		// The first piece filled after a start gets decorations and lanes only, with no
		// checkpoints and no vehicles.
		if (Root.ins.game.justStarted == true) {
			Root.ins.game.justStarted = false;
			return;
		}

		//CheckPoints	
		if (RoadManager.instance.lastIndexPart<3 && Root.ins.game.mode != GameManager.gameMode.timeTrail && !Root.ins.game.firstTime 
			&& RoadManager.instance.nextPartIndex < 3 && Random.Range (0, 5) == 1 && RoadManager.instance.checkPointCounter>7 && !RoadManager.instance.checkPointStartBool && !Root.ins.policeIntatiate.timeTrail && !Root.ins.policeIntatiate.policeActivated) {
			checkPointStarter.SetActive (true);
		}
		if (RoadManager.instance.checkPointStartBool && RoadManager.instance.checkPointBool) {
			checkPoint.SetActive (true);
		}
		if (RoadManager.instance.timeTrailMode2 == true && !Root.ins.game.firstTime) {
			checkPointMode2.SetActive (true);
			// Cleared here, so only one piece takes each mode-2 checkpoint.
			RoadManager.instance.timeTrailMode2 = false;
		}

		//Vehicle
		for (int i = 0; i < lanes.Length; i++) {
			if (i == stopTrafficInlane - 1) {
				continue;
			}
			for (int j = 0; j < lanes [i].pathPoints.Count; j++) {				
				// The chance is 1 in trafficDensity, so 5 gives 20% per point. A density of 0 or 1
				// makes Range return 0, so no vehicle spawns.
				if (Random.Range (0, Root.ins.game.trafficDensity) == 1) {
					PoolObject spawnedVehicle;
					// countVehicle counts every kind. With collectibleItem1 unset and nitroDensity
					// 15, vehicles 15, 30 and so on are Nitro, except on p1 (3) and p1 (4).
					// Ordinary vehicles are v2 to v12, because the upper bound 13 is exclusive.
					if(RoadManager.instance.countVehicle%3==0 && Root.ins.game.collectibleItem1){
						spawnedVehicle = vehiclePool.spawn ("Alarm", lanes [i].pathPoints [j].position, manager.vehicleHolder, false, lanes [i].pathPoints [j].eulerAngles);
					}else if(RoadManager.instance.countVehicle % RoadManager.instance.nitroDensity==0 && RoadManager.instance.countVehicle > 0 && name != "p1 (3)" && name != "p1 (4)" ){
						spawnedVehicle = vehiclePool.spawn ("Nitro", lanes [i].pathPoints [j].position, manager.vehicleHolder, false, lanes [i].pathPoints [j].eulerAngles);
					}else{
						spawnedVehicle = vehiclePool.spawn ("v" + Random.Range (2, 13), lanes [i].pathPoints [j].position, manager.vehicleHolder, false, lanes [i].pathPoints [j].eulerAngles);
						spawnedVehicle.vehicle.start (i, lanes [i].pathPoints [j]);
					}
					RoadManager.instance.countVehicle++;
				}
			}			
		}
	}

	public void empty()
	{
		Pool vehiclePool = Root.ins.vehiclePool;
		Pool objectsPool = Root.ins.objectsPool;

		// Only these three pieces have their checkpoint objects switched off here.
		if (gameObject.name == "p1 (0)" || gameObject.name == "p1 (1)" || gameObject.name == "p1 (2)") {
			checkPointStarter.SetActive(false);
			checkPoint.SetActive (false);
			checkPointMode2.SetActive (false);
		}

		for (int i = 0; i < lanes.Length; i++) {			
			for (int j = 0; j < lanes [i].pathPoints.Count; j++) {				
				if(manager.lanes[i].pathPoints.Contains (lanes [i].pathPoints [j]))
				{
					manager.lanes[i].pathPoints.Remove (lanes [i].pathPoints [j]);
				}
			}
		}

		// Each holder holds at most the one object randomize put there, so only child 0 is
		// returned. Vehicles live under manager.vehicleHolder and are not touched.
		for(int i=0; i < railingHolders.childCount; i++)
		{
			if(railingHolders.GetChild (i).childCount>0)
			{
				objectsPool.despawn(railingHolders.GetChild (i).GetChild (0));
			}
		}

		for(int i=0; i < nearObjectHolders.childCount; i++)
		{
			if(nearObjectHolders.GetChild (i).childCount>0)
			{
				objectsPool.despawn(nearObjectHolders.GetChild (i).GetChild (0));
			}
		}

	}

	public void assignLanes()
	{

		if (Root.ins.game.mode == GameManager.gameMode.doubleSide || Root.ins.game.mode == GameManager.gameMode.timeTrail)
		{
			for (int i = 0; i < 2; i++)
			{
				lanes [i].pathPoints.Clear ();
				// Double-side and time-trail lanes take children 0 and 1 in reverse order.
				for (int j = lanesHolder.GetChild (i).childCount-1; j >=0; j--)
				{
					lanes [i].pathPoints.Add (lanesHolder.GetChild (i).GetChild (j));
				}
			}
		}

		if (Root.ins.game.mode == GameManager.gameMode.singleSide)
		{
			int j = 0;

			for (int i = 4; i < 6; i++)
			{
				lanes [j].pathPoints.Clear ();
				// Single side fills lanes 0 and 1 from children 4 and 5 but takes the counts from
				// children 0 and 1, so 4 and 5 need at least as many points.
				for (int k = 0; k < lanesHolder.GetChild (j).childCount; k++)
				{
					lanes [j].pathPoints.Add (lanesHolder.GetChild (i).GetChild (k));
				}
				j++;
			}
		}

		for (int i = 2; i < 4; i++)
		{
			lanes [i].pathPoints.Clear ();
			for (int j = 0; j < lanesHolder.GetChild (i).childCount; j++)
			{
				lanes [i].pathPoints.Add (lanesHolder.GetChild (i).GetChild (j));
			}
		}
	}

	public void togglePathPointMesh()
	{
		
		for (int i = 0; i < trafficLanes.transform.childCount; i++)
		{
			Transform child = trafficLanes.transform.GetChild (i);
			for (int j = 0; j < child.childCount; j++)
			{
				// Every grandchild of trafficLanes needs a MeshRenderer.
				MeshRenderer mesh=child.GetChild (j).GetComponent<MeshRenderer> ();
				mesh.enabled=!mesh.enabled;
			}
		}
	}

	/// <summary>
	/// The first matching case wins; a higher value means fewer vehicles, for example 20 (5%) with
	/// police active against 5 (20%) normally.
	/// </summary>
	public void trafficDensitySet(){
		
		if (Root.ins.game.firstTime || Root.ins.policeIntatiate.dualAttack) {
			Root.ins.game.trafficDensity = 0;
		} else if (Root.ins.policeIntatiate.timeTrail) {
			Root.ins.game.trafficDensity = 3;
		} else if (Root.ins.policeIntatiate.policeActivated) {
			Root.ins.game.trafficDensity = 20;
		} else if (name == "p1 (3)" || name == "p1 (4)") {
			Root.ins.game.trafficDensity = 10;
		} else if (Root.ins.game.mode == GameManager.gameMode.timeTrail) {
			Root.ins.game.trafficDensity = 4;
		} else {
			Root.ins.game.trafficDensity = 5;
		}
	}
}
