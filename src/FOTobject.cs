/*
 * Sets a coloured text and its outline, and scales both from the scales captured in Awake, so
 * repeated setText calls on a pooled instance do not compound the size.
 */
using UnityEngine;

public class FOTobject : MonoBehaviour {

	public tk2dTextMesh coloredText;
    public tk2dTextMesh outline;
    public Vector3 outlineInitScale;
    public Vector3 textInitScale;
    void Awake() 
    {
        textInitScale = coloredText.scale;
        outlineInitScale = outline.scale;
    }
    public void setText(string text,Color textColor,float size)
    {
        coloredText.text = text;
        // Size 2 doubles the original scale, not the previous one.
        coloredText.scale = textInitScale * size;
        outline.scale = outlineInitScale * size;
        outline.text = text;
        coloredText.color = textColor;
    }
}
