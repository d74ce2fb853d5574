using UnityEngine;
using System.Collections;

/// <summary>
/// Input from the gamepad and the mouse: the A button, the left stick and a head turn.
/// </summary>
public class controller : MonoBehaviour {

	public static controller ins;
	public static event System.Action btn_a;

	public float leftAnalog;
	// Head turn per frame: x yaw, y pitch, z roll.
	public Vector3 js_head;

	void Awake(){
		ins = this;
	}

	void Update(){
		Root.ins.chartcterHead.stored.Rotate(js_head.y, js_head.x, js_head.z);
	}

	public void btn_a_pressed(){
		if (btn_a != null)
			btn_a();
	}
}
