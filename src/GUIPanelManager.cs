/*
 * switchPanel closes the current panel, opens panels[panelID] and makes it current. Start treats
 * panel 0 as current and switches to panel 1, so panels needs at least two entries.
 */
using UnityEngine;

public class GUIPanelManager : MonoBehaviour {

    public GUIPanel[] panels;
    public GUIPanel currentPanel;
    void Start()
    {
        currentPanel = panels[0];
        switchPanel(1);
    }

    public void switchPanel(int panelID)
    {
        currentPanel.close();
        panels[panelID].open();
        currentPanel = panels[panelID];
    }
}
