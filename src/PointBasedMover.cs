/*
 * Moves the mover transform on a random walk over a PointsGrid. Each leg picks a random entry from
 * the current point's approachablePoints, copies that point's rotation and steps linearly to it.
 * The walk then repeats from the new point until stopMoving is called. moveRandomly picks the
 * starting point and restarts the walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class PointBasedMover : MonoBehaviour {


	public float speed;
	bool isMoving;
	public Transform mover;
	[HideInInspector]
	public PointForMover currentPoint;
	[HideInInspector]
	public PointForMover nextPoint;
	[HideInInspector]
	public PointsGrid testGrid;


	void Start () {
		
	}
	
	public void moveRandomly(PointsGrid grid=null){
		// Stopped by name so that a second call does not run two walks on the same mover.
		StopCoroutine ("move_c");
		isMoving = true;
		if(grid == null){
			// With no grid, an existing currentPoint is reused; otherwise the walk starts from the
			// first child of testGrid.
			if(currentPoint == null)
				currentPoint = testGrid.transform.GetChild(0).GetComponent<PointForMover> ();
		}
		else{
			currentPoint = grid.transform.GetChild(Random.Range(0,grid.transform.childCount)).GetComponent<PointForMover>();
		}
		mover.position = currentPoint.transform.position;
		StartCoroutine ("move_c");
	}
	
	IEnumerator move_c(){
		while (isMoving) {
			nextPoint = currentPoint.approachablePoints [Random.Range (0, currentPoint.approachablePoints.Count)];


			float distance = Vector3.Distance(currentPoint.transform.position,nextPoint.transform.position);
			// Step count is distance times 100 over speed: distance 3 and speed 50 give 6 steps of
			// at least 0.03 s each, and the last step lands exactly on nextPoint.
			float totalMovementTime = distance * (100f / speed);


			mover.rotation = nextPoint.transform.rotation;


			for(int o=1;o<totalMovementTime+1;o++){
				mover.position = Vector3.Lerp(currentPoint.transform.position,nextPoint.transform.position,o / totalMovementTime);

				yield return new WaitForSeconds(0.03f);
			}
			currentPoint = nextPoint;
			yield return null;
		}
	}

	public void stopMoving(){
		// The walk ends only after the current leg, since the while condition is checked between
		// legs.
		isMoving = false;
	}

}
