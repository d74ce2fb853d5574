/*
 * Builds the Menu scene in code. A root object carries Root and its AudioLibrary, whose SFX source
 * gets the "select" clip. The camera's gazeCaster is limited to the layer-8 bit. A menu object
 * holds Menu and menuButtons, which the brightness overlay, the status text and four gaze buttons
 * are wired to.
 */
using UnityEngine;
using B = global::Build;

// The Menu scene as the editor would hold it (SCENES.md).
public static class MenuScene
{
	public static void Build()
	{
		GameObject root = B.Obj("root", null, Vector3.zero);
		Root r = root.AddComponent<Root>();
		r.audioHandler = root.AddComponent<AudioLibrary>();
		r.audioHandler.SFX = B.Obj("SFX", root.transform, Vector3.zero).AddComponent<AudioSource>();
		r.audioHandler.SFX.clip = B.Clip("select", 0.5f);

		// The camera is the tracked head here: it looks along +z at the buttons.
		GameObject cam = B.Obj("camera", null, Vector3.zero);
		cam.AddComponent<gazeCaster>().mask = 1 << 8;

		GameObject menu = B.Obj("menu", null, Vector3.zero);
		Menu m = menu.AddComponent<Menu>();
		menuButtons buttons = menu.AddComponent<menuButtons>();
		m.brightnessSprite = B.Sprite("brightnessOverlay", cam.transform, new Vector3(0, 0, 1), "overlay", new Color(0, 0, 0, 0));
		m.brightnessStatus = B.Text("brightnessStatus", null, new Vector3(0, -3, 10), "100");

		B.ring = B.Sprite("loadingRing", cam.transform, new Vector3(0, 0, 5), "tr", Color.white);
		// The four buttons sit in a row at x = -6, -2, 2 and 6, ten units along +z, so all of them
		// face the camera at the origin.
		B.GazeButton("playVR", null, new Vector3(-6, 0, 10), buttons, "playVR");
		B.GazeButton("playNormal", null, new Vector3(-2, 0, 10), buttons, "playNormal");
		B.GazeButton("brightnessDown", null, new Vector3(2, 0, 10), buttons, "reduceBrightness");
		B.GazeButton("brightnessUp", null, new Vector3(6, 0, 10), buttons, "increaseBrightness");
	}
}
