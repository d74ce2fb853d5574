/*
 * Shows or hides a panel by toggling its elements object, changing it only when its active state
 * differs from the one requested.
 */
using UnityEngine;

public class GUIPanel : MonoBehaviour {

    public GameObject elements;
    public void open()
    {
        if (!elements.activeSelf)
        {
            elements.SetActive(true);
        }
    }
    public void close()
    {
        if (elements.activeSelf)
        {
            elements.SetActive(false);
        }
    }
}
