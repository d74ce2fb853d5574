/*
 * A grid tile that asks CullingManager to recull around its own index when an object tagged with
 * the manager's charTag enters its trigger. It hides or shows itself by toggling its mesh
 * renderers and listed objects, which leaves its own GameObject, and so its trigger, active.
 */
using UnityEngine;

public class CullingPart : MonoBehaviour {

	public Vector2 index;
	public GameObject objects;
	public MeshRenderer[] meshes;
	public GameObject[] objectsToDeactive;

	public bool shown=true;

	void Start(){

	}

	void Cull(){
		CullingManager.ins.cullMatrix(index);
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag.Equals(CullingManager.ins.charTag)){
			Cull();
        }
	}

    public void SetActive(bool active){
		if(active){
			foreach(MeshRenderer mesh in meshes){
				mesh.enabled=true;
			}

			foreach(GameObject obj in objectsToDeactive){
				obj.SetActive(true);
			}
		}else{
			foreach(MeshRenderer mesh in meshes){
				mesh.enabled=false;
			}
			foreach(GameObject obj in objectsToDeactive){
				obj.SetActive(false);
			}
		}
        // Records the state last requested.
        shown = active;
	}
}
