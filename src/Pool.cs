using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hands out copies of its prefabs by name and takes them back.
/// </summary>
public class Pool : MonoBehaviour {

	public GameObject[] prefabs;
	List<PoolObject> copies = new List<PoolObject>();

	public PoolObject spawn(string name, Vector3 position, Transform parent, bool local, Vector3 eulerAngles = default(Vector3)){
		PoolObject obj = null;
		// A free copy is a hidden one made from the same prefab.
		foreach (PoolObject copy in copies) {
			if (!copy.gameObject.activeSelf && copy.name == name + "(Clone)") {
				obj = copy;
				break;
			}
		}
		if (obj == null) {
			foreach (GameObject prefab in prefabs) {
				if (prefab.name == name) {
					obj = Instantiate(prefab).GetComponent<PoolObject>();
					copies.Add(obj);
					break;
				}
			}
		}
		obj.transform.SetParent(parent);
		if (local) {
			obj.transform.localPosition = position;
			obj.transform.localEulerAngles = eulerAngles;
		} else {
			obj.transform.position = position;
			obj.transform.eulerAngles = eulerAngles;
		}
		obj.gameObject.SetActive(true);
		return obj;
	}

	public void despawn(Transform t){
		t.gameObject.SetActive(false);
		t.SetParent(transform);
	}
}
