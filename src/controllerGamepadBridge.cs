using UnityEngine;
using System.Collections;

/// <summary>
/// Passes the gamepad's A button and left stick to the controller.
/// </summary>
public class controllerGamepadBridge : MonoBehaviour {

	public KeyCode[] buttonsKeyCodes = { KeyCode.Joystick1Button0 };

	void Update(){
		if (Input.GetKeyDown(buttonsKeyCodes[0]))
			controller.ins.btn_a_pressed();
		// A positive lean turns left, so the stick's sign is flipped: stick right turns right.
		controller.ins.leftAnalog = -Input.GetAxis("Horizontal");
	}
}
