using UnityEngine;
using System.Collections;

/// <summary>
/// Marks a pooled object and holds the parts its users need.
/// </summary>
public class PoolObject : MonoBehaviour {

	public Transform selfTransform;
	public FOTobject fotObject;
	public TrafficVehicle vehicle;

	void Awake(){
		if (selfTransform == null)
			selfTransform = transform;
	}
}
