/*
 * Turns mouse motion into the controller's js_head values. While LeftControl is held, horizontal
 * and vertical motion push x and y; while LeftAlt is held, horizontal motion pushes z. Space fires
 * btn_a_pressed. Direction comes from comparing the mouse position with the one stored at the end
 * of the previous frame.
 */
using UnityEngine;

public class mouseController : MonoBehaviour {


    public controller Controller;
    public float mouseSnsitivity = 10f;
    public float zmouseSnsitivity = 10f;
    Vector3 lastPosition = Vector3.zero;
	
	void Update () {

        if (Input.GetKey(KeyCode.LeftControl))
        {
            if (lastPosition.x < Input.mousePosition.x)
            {
                // Lerp toward the value plus 1 adds deltaTime times mouseSnsitivity, at most 1 per
                // frame since Lerp clamps t: at 60 fps and sensitivity 10 that is about 0.17.
                Controller.js_head.x = Mathf.Lerp(Controller.js_head.x, Controller.js_head.x + 1, Time.deltaTime * mouseSnsitivity);
            }
            else if (lastPosition.x > Input.mousePosition.x)
            {
                Controller.js_head.x = Mathf.Lerp(Controller.js_head.x, Controller.js_head.x - 1, Time.deltaTime * mouseSnsitivity);
            }
            else
            {
                // Lerp between equal values leaves x unchanged when the mouse is still.
                Controller.js_head.x = Mathf.Lerp(Controller.js_head.x, Controller.js_head.x, Time.deltaTime * mouseSnsitivity * 0.1f);
            }

            if (lastPosition.y > Input.mousePosition.y)
            {
                // Moving the mouse down raises y and moving it up lowers it, since screen y grows
                // upward.
                Controller.js_head.y = Mathf.Lerp(Controller.js_head.y, Controller.js_head.y + 1, Time.deltaTime * mouseSnsitivity);
            }
            else if (lastPosition.y < Input.mousePosition.y)
            {
                Controller.js_head.y = Mathf.Lerp(Controller.js_head.y, Controller.js_head.y - 1, Time.deltaTime * mouseSnsitivity);
            }
            else
            {
                Controller.js_head.y = Mathf.Lerp(Controller.js_head.y, Controller.js_head.y, Time.deltaTime * mouseSnsitivity * 0.1f);
            }
			// The LeftAlt block below runs after this line and can still change z in the same
			// frame.
			Controller.js_head.z = 0f;
        }
        else
        {
            // Releasing LeftControl snaps x and y to 0 at once, whereas z eases back below.
            Controller.js_head.x = 0f;
            Controller.js_head.y = 0f;
        }

        if (Input.GetKey(KeyCode.LeftAlt))
        {
            if (lastPosition.x < Input.mousePosition.x)
            {
                Controller.js_head.z = Mathf.Lerp(Controller.js_head.z, Controller.js_head.z + 1, Time.deltaTime * zmouseSnsitivity);
            }
            else if (lastPosition.x > Input.mousePosition.x)
            {
                Controller.js_head.z = Mathf.Lerp(Controller.js_head.z, Controller.js_head.z - 1, Time.deltaTime * zmouseSnsitivity);
            }
            else
            {
                Controller.js_head.z = Mathf.Lerp(Controller.js_head.z, Controller.js_head.z, Time.deltaTime * zmouseSnsitivity * 0.1f);
            }
        }
        else
        {
			// z decays toward 0 at a tenth of the Alt rate: at 60 fps and zmouseSnsitivity 10,
			// about 98% of it remains each frame.
			Controller.js_head.z = Mathf.Lerp(Controller.js_head.z,0f , Time.deltaTime * zmouseSnsitivity * 0.1f);
        }


        if (Input.GetKeyDown(KeyCode.Space))
        {
            Controller.btn_a_pressed();
        }
	
        // Stored last, so the next frame compares against this frame's position.
        lastPosition = Input.mousePosition;
	}
}
