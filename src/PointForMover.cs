/*
 * A point in a PointsGrid that works out which sibling points a mover may step to, from its child
 * index and the grid's row width x. The grid sets index and grid before calling
 * SetApproachablePoints, which turns the candidate indexes into references.
 */
using UnityEngine;
using System.Collections.Generic;



public class PointForMover : MonoBehaviour {

	public PointsGrid grid;
	public int index;

    public bool lowerEdge;
    public bool upperEdge;

	public List<PointForMover> approachablePoints = new List<PointForMover>();
	public List<int> indexes = new List<int>();


    
	public void SetApproachablePoints(){
		indexes.Clear();
		approachablePoints.Clear();
	

        // With x 4, indexes 3 and 7 set lowerEdge and 0, 4 and 8 set upperEdge. These flags drop
        // candidates that would wrap onto the neighbouring row.
        lowerEdge = (index+1) % grid.x == 0;
        upperEdge = (index) % grid.x == 0;

        // tl
        if (index - grid.x - 1 >= 0 &&  (!upperEdge))
        {
            indexes.Add(index - grid.x - 1);
        }

        // l
        if (index + grid.x - 1 >= 0 && (!upperEdge))
        {
            indexes.Add(index + grid.x - 1);
        }

		//t
		if(index - grid.x >= 0){
			// Only lower bounds are checked; indexes past the last child are dropped when GetChild
			// throws below. For index 5 with x 4 the candidates are 0, 8, 1, 9, 2, 10, 6 and 4.
			indexes.Add (index - grid.x);
		}
        // b
		if (index + grid.x >= 0)
		{
			indexes.Add (index + grid.x);
		}

        // tx

        if (index - grid.x + 1 >= 0 && (!lowerEdge) )
        {
            indexes.Add(index - grid.x + 1);
        }

        // lx
        if (index + grid.x + 1 >= 0 && !lowerEdge)
        {
            indexes.Add(index + grid.x + 1);
        }

        // x
        if (index + 1>= 0 && !lowerEdge)
        {
            indexes.Add(index + 1);
        }

        // xx
        if (index - 1>= 0 && !upperEdge)
        {
            indexes.Add(index - 1);
        }

        

        for (int i = 0; i < indexes.Count; i++)
        {
            // GetChild throws for an index at or beyond childCount, and the empty catch skips that
            // candidate.
            try
            {
                approachablePoints.Add(grid.transform.GetChild(indexes[i]).GetComponent<PointForMover>());
            }
            catch
            {
                
            }
        }
	}


}
