/*
 * Assigns every child PointForMover its child index and a reference to this grid before any child
 * builds its neighbour list in the second pass.
 */
using UnityEngine;



public class PointsGrid : MonoBehaviour {


	public int x;
	public int y;

	public void SetUp(){
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild(i).GetComponent<PointForMover>().index = i;
			transform.GetChild(i).GetComponent<PointForMover>().grid = this;
		}
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild(i).GetComponent<PointForMover>().SetApproachablePoints();
		}
	}
}
