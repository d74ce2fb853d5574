/*
 * Walks the user through binding gamepad buttons to the slots of gamepadBridge.buttonsKeyCodes.
 * Opening the panel starts the configurerOnline coroutine and listens for slot 0. Update calls
 * listenToGamepad while configuringKey is set, a released joystick button is written into the
 * current slot, and keyMapped clears the flag. The coroutine waits for that and shows green for
 * two seconds. It then moves the highlighter to the next slot, wrapping to 0, turns it red and
 * listens again. Closing stops the coroutine and hides the panel.
 */
using UnityEngine;
using System.Collections;

public class gamepadMapper : MonoBehaviour {

	public controllerGamepadBridge gamepadBridge;

	public GameObject elements;
	public Transform[] buttonsHighligterTransform;
	public tk2dTextMesh msgMesh;
	public tk2dTextMesh btnMesh;
	public tk2dSprite highlighter;
	/// <summary>
	/// True while Update listens for a button; configurerOnline and keyMapped hand control back and
	/// forth through this flag.
	/// </summary>
	public bool configuringKey;
	/// <summary>
	/// Slot in buttonsKeyCodes being bound; it also indexes buttonsHighligterTransform.
	/// </summary>
	public int keyToConfigure;

	public Color redColor;
	public Color greenColor;

	void Awake(){
		// The panel starts hidden and not listening.
		close();
	}

	public void toggle(){
		if(elements.activeSelf){
			close();
		}else{
			open();
		}
	}

	public void open(){
		enable();
	}

	public void close(){
		disable();
	}

	void enable(){
		btnMesh.text = "Configuring gamepad...";
		elements.SetActive(true);
		configuringKey = true;
		// Slot 0 is bound first, but the highlighter is not moved here and stays where it was last
		// placed.
		keyToConfigure = 0;
		// Started by name so that disable can stop it with the same string.
		StartCoroutine("configurerOnline");
	}

	void disable(){
		btnMesh.text = "Configure gamepad";
		// Stopping it mid-wait discards the pending advance, and the next open starts again at
		// slot 0.
		StopCoroutine("configurerOnline");
		configuringKey = false;
		elements.SetActive(false);
	}

	IEnumerator configurerOnline(){
		while(true){
			// Waits frame by frame until keyMapped clears configuringKey.
			while(configuringKey){
				yield return null;
			}
			highlighter.color = greenColor;
			yield return new WaitForSeconds(2);
			msgMesh.text = "press the button higligted with \nred on your gamepad";
			keyToConfigure += 1;

			// Wraps on the highlighter count: with 4 highlighters, slot 3 advances to 0.
			if(keyToConfigure >= buttonsHighligterTransform.Length){
				keyToConfigure = 0;
			}
			highlighter.transform.position = buttonsHighligterTransform[keyToConfigure].position;
			highlighter.color = redColor;

			configuringKey = true;
			yield return null;
		}
	}

	void Update () {
		// The length check keeps keyToConfigure inside buttonsKeyCodes when there are more
		// highlighters than key codes; those extra slots are highlighted but never bound.
		if(configuringKey && keyToConfigure < gamepadBridge.buttonsKeyCodes.Length){
			listenToGamepad();
		}
	}

	void listenToGamepad(){
		// Buttons are checked on release, in order. If several are released in one frame, each
		// writes the same slot and the last one checked remains.
		if(Input.GetKeyUp(KeyCode.Joystick1Button0)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button0;
			keyMapped("JoystickButton0");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button1)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button1;
			keyMapped("JoystickButton1");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button2)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button2;
			keyMapped("JoystickButton2");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button3)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button3;
			keyMapped("JoystickButton3");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button4)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button4;
			keyMapped("JoystickButton4");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button4)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button4;
			keyMapped("JoystickButton4");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button5)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button5;
			keyMapped("JoystickButton5");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button6)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button6;
			keyMapped("JoystickButton6");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button7)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button7;
			keyMapped("JoystickButton7");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button8)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button8;
			keyMapped("JoystickButton8");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button9)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button9;
			keyMapped("JoystickButton9");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button10)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button10;
			keyMapped("JoystickButton10");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button11)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button11;
			keyMapped("JoystickButton11");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button12)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button12;
			keyMapped("JoystickButton12");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button13)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button13;
			keyMapped("JoystickButton13");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button14)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button14;
			keyMapped("JoystickButton14");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button15)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button15;
			keyMapped("JoystickButton15");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button16)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button16;
			keyMapped("JoystickButton16");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button17)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button17;
			keyMapped("JoystickButton17");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button18)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button18;
			keyMapped("JoystickButton18");
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button19)){ 
			gamepadBridge.buttonsKeyCodes[keyToConfigure] = KeyCode.Joystick1Button19;
			keyMapped("JoystickButton19");
		}
	}

	public void keyMapped(string whoWasMapped){
		print("button " +  keyToConfigure.ToString() + " mapped to " + whoWasMapped);
		msgMesh.text = "Successfully mapped!";
		// Clearing the flag stops listening and lets configurerOnline move on to the next slot.
		configuringKey = false;
	}
}
