/*
 * Moves a chain of RoadPart pieces back along z by the bike's distance at each step. When the
 * front piece reaches the z that piece 0 had when start ran, it is moved to the last piece's end
 * point and queued again. start must run first, since it records that z and launches the loop,
 * which seeds traffic once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoadPartManager : MonoBehaviour
{
	public List<RoadPart> parts = new List<RoadPart>();
	public Vector3 endPos;
	public Transform trafficHolder;

	public void start()
	{
		endPos = parts [0].transform.position;
		StartCoroutine ("moving");
	}

	IEnumerator moving()
	{
		RoadPart firstPart = parts [0];
		StartCoroutine ("loadTraffic");
		while (true)
		{
			if(firstPart.transform.position.z <= endPos.z)
			{
				// Removing first means parts[parts.Count-1] is the old last piece, whose end point
				// the moved piece joins.
				parts.Remove (firstPart);
				firstPart.transform.position = parts[parts.Count-1].endPoint.position;
				parts.Add (firstPart);
				firstPart = parts [0];
			}

			for (int i = 0; i < parts.Count; i++)
			{
				parts [i].transform.localPosition -= new Vector3 (0, 0, Root.ins.character.bike.distanceThisFrame);
			}

			// Steps every Root.nw seconds, so the movement per step comes only from
			// distanceThisFrame.
			yield return new WaitForSeconds (Root.nw);
		}
	}

	IEnumerator loadTraffic()
	{
		yield return new WaitForSeconds (0.1f);

		// Counted once: the vehicles spawned below join the holder and are no spawn points.
		int holders = trafficHolder.childCount;
		for (int i = 0; i < holders; i++)
		{
			for(int j = 0; j < trafficHolder.GetChild(i).childCount; j++)
			{
				// Each spawn point has a one-in-four chance.
				if (Random.Range (0, 4) == 1) {
					Transform spawnPoint = trafficHolder.GetChild (i).GetChild (j);
					Root.ins.vehiclePool.spawn ("v1", spawnPoint.position, trafficHolder, false, spawnPoint.eulerAngles);
				}
			}

		}
	}

	private void loadAVehicle()
	{
		// Gives 1 or 2, because the upper bound is exclusive.
		int count = Random.Range (1, 3);
		for (int i = 0; i < count; i++) {
			int trafficParent = Random.Range (0, trafficHolder.childCount);
			int trafficChild = Random.Range (0, trafficHolder.GetChild(trafficParent).childCount);
			Transform spawnPoint = trafficHolder.GetChild (trafficParent).GetChild (trafficChild);
			Root.ins.vehiclePool.spawn ("v1", spawnPoint.position, trafficHolder, false, spawnPoint.eulerAngles);
		}
	}

}
