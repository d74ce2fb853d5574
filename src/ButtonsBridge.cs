/*
 * Forwards a click to buttonsMainScript by sending functionName as a message.
 */
using UnityEngine;

public class ButtonsBridge : MonoBehaviour {


	public Transform buttonsMainScript;
	public string functionName;
	
	public void OnClick(){
		buttonsMainScript.SendMessage(functionName);
	}
}
