/*
 * Keeps visible only the tile the character is on and its four direct neighbours in a row/column
 * grid of CullingPart tiles, and hides every other tile. Start stamps each tile with its grid
 * position. A tile's trigger later passes that position back into cullMatrix. cullObjects is a
 * separate path that toggles the allParts objects against a given list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class CullingManager : MonoBehaviour {


	public static CullingManager ins;
	public PartsMatrix partsMatrix;
	public Vector2 initPartIndex;
	public GameObject[] allParts;

	public string charTag = "character";
	public List<CullingPart> aliveParts = new List<CullingPart>();

    int detailsDistance =1;

	void Awake(){
		ins=this;
	}

	void Start(){
		setIndexes();
	}

	/// <summary>
	/// Stores (row, column) in each part's index; cullMatrix relies on x being the row and y the
	/// column.
	/// </summary>
	void setIndexes(){
		for(int i=0;i<partsMatrix.rows.Length;i++){
			for(int o=0;o<partsMatrix.rows[i].columns.Length;o++){
				partsMatrix.rows[i].columns[o].part.index = new Vector2(i,o);
			}
		}
	}

	public void cullMatrix(Vector2 partIndex){
		//objects which are alive
		aliveParts.Clear();

        // Column +1, row +1, column -1, row -1 and the tile itself: a tile at (2,3) keeps (2,4),
        // (3,3), (2,2), (1,3) and (2,3).
        Vector2[] neighbourOffsets = new Vector2[]{
            new Vector2(0,1),
            new Vector2(1,0),
            new Vector2(0,-1),
            new Vector2(-1,0),
            new Vector2(0,0),
        };

        for (int i = 0; i < neighbourOffsets.Length; i++) {
            // An offset that falls outside the matrix throws an index exception, which the empty
            // catch swallows, so edge and corner tiles keep fewer neighbours.
            try {
                int rowIndex = (int)(partIndex.x + neighbourOffsets[i].x);
                int columnIndex = (int)(partIndex.y + neighbourOffsets[i].y);
                CullingPart aliveP = partsMatrix.rows[rowIndex].columns[columnIndex].part;
                if (aliveP != null)
                {
                    if (!aliveParts.Contains(aliveP))
                    {
                        aliveParts.Add(aliveP);
                    }
                }
            }catch{
            }
        }
		//cull all objects
		for(int i=0;i<partsMatrix.rows.Length;i++){
			for(int j=0;j<partsMatrix.rows[i].columns.Length;j++){
				CullingPart tpart = partsMatrix.rows[i].columns[j].part;
				// Every tile is set explicitly, so tiles leaving the neighbourhood are hidden and
				// tiles entering it are shown in the same pass.
				if(!aliveParts.Contains(tpart)){
					tpart.SetActive(false);
				}else{
					tpart.SetActive(true);
				}
			}
		}
	}
	public void cullObjects(GameObject[] aliveObjects){
		//cull all objects
		foreach(GameObject obj in allParts){
			// Only currently active objects missing from aliveObjects are switched off. Objects in
			// aliveObjects are switched on below even if allParts does not contain them.
			if(!aliveObjects.Contains(obj)){
				//if still active
				if(obj.activeSelf){
					obj.SetActive(false);
				}
			}
		}
		//show alive objects 
		foreach(GameObject obj in aliveObjects){
			if(!obj.activeSelf){
				obj.SetActive(true);
			}
		}
	}


	[System.Serializable]
	public struct PartsMatrix{
		public Row[] rows;
	}
	[System.Serializable]
	public struct Row{
		public Column[] columns;
	}
	[System.Serializable]
	public struct Column{
		public CullingPart part;
	}
}
