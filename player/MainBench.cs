/*
 * Builds, under the garage, the buttons for VR, distortion and gamepad setup, then a set of
 * root-level objects, each wired to its own gaze buttons or components. These cover the audio
 * controller, the ambience and music players, the panel manager, the point grid and mover, the
 * random-number text, the road scroller, the rotator, the look-at sign, the roach, the blinker and
 * the culling grid. It reads rootObj and cameraTransform, which MainScene.Build fills while
 * building the root and the rider, and Build.ring, which Build sets when it makes the HUD. It must
 * therefore run after both. Most bench calls get one gaze button each from a table, laid out six
 * to a row.
 */
using UnityEngine;
using B = global::Build;

// The VR, distortion and gamepad buttons of the garage, and the bench of the parts nothing else
// uses (SCENES.md). The bench parts are root objects, as the garage is off during a ride: their
// buttons stand behind the rider at z -10, the rotator's target to the right.
public static partial class MainScene
{
	static void Bench(Transform garage)
	{
		// In the garage, a row above the modes.
		string[] names = { "vrButton", "distortionButton" }, calls = { "switchVR", "switchDistortion" };
		// Each pass pairs names[i] with calls[i], placing the two buttons at x -3 and 0 on the y 6
		// row. The gamepad button at x 3 completes the row.
		for (int i = 0; i < 2; i++)
		{
			// With no target, GazeButton adds no onFocus listener. The bridge's OnClick, added
			// below, is the only one, and the bridge carries the root as buttonsMainScript and the
			// call name as functionName.
			gazeInteract button = B.GazeButton(names[i], garage, new Vector3(3 * i - 3, 6, 10), null, null);
			ButtonsBridge bridge = button.gameObject.AddComponent<ButtonsBridge>();
			bridge.buttonsMainScript = rootObj.transform;
			bridge.functionName = calls[i];
			button.onFocus.AddListener(bridge, "OnClick");
		}
		GameObject mapperObj = B.Obj("gamepadMapper", garage, new Vector3(0, 9, 10));
		gamepadMapper mapper = mapperObj.AddComponent<gamepadMapper>();
		gazeInteract gamepadButton = B.GazeButton("gamepadButton", garage, new Vector3(3, 6, 10), mapper, "toggle");
		// Build adds controllerGamepadBridge to the root before Bench runs, so this lookup finds
		// it.
		mapper.gamepadBridge = rootObj.GetComponent<controllerGamepadBridge>();
		mapper.elements = B.Obj("mapperElements", mapperObj.transform, Vector3.zero);
		// One slot, as the bridge has one key to map (the A button).
		mapper.buttonsHighligterTransform = new[] { B.Obj("slotA", mapper.elements.transform, Vector3.zero).transform };
		mapper.highlighter = B.Sprite("highlighter", mapper.elements.transform, Vector3.zero, "highlighter", Color.red);
		mapper.msgMesh = B.Text("mapperMessage", mapper.elements.transform, new Vector3(0, 1, 0), "press the button higligted with \nred on your gamepad");
		// The label sits on the gamepad button itself, at its centre.
		mapper.btnMesh = B.Text("gamepadLabel", gamepadButton.transform, Vector3.zero, "Configure gamepad");
		mapper.redColor = Color.red;
		mapper.greenColor = Color.green;

		// The bench: a button for each public call, in rows behind the rider.
		Transform bench = B.Obj("bench", null, new Vector3(0, 0, -10)).transform;
		bench.gameObject.AddComponent<drdrdr>();
		bench.gameObject.AddComponent<RoadPartReferenceHolder>();

		GameObject audio = B.Obj("audioController", null, new Vector3(-12, 0, -12));
		AudioController ac = audio.AddComponent<AudioController>();
		ac.sfxPlayer = B.Obj("sfxPlayer", audio.transform, Vector3.zero).AddComponent<AudioSource>();
		ac.bgMusicPlayer = B.Obj("bgMusicPlayer", audio.transform, Vector3.zero).AddComponent<AudioSource>();
		// These two clips are the arguments the playSfx and changeMusic buttons pass below: a
		// one-second alert and thirty seconds of music.
		ac.lib = new AudioController.Library { notifAlert = B.Clip("notifAlert", 1), bgMusic = B.Clip("bgMusic", 30) };

		// Ambience and music: one-second clips with gaps of two seconds.
		Audio_Randomiser ambience = B.Obj("ambience", null, new Vector3(-12, 0, -14)).AddComponent<Audio_Randomiser>();
		ambience.gameObject.AddComponent<AudioSource>();
		ambience.sounds = new[] { B.Clip("wind", 1), B.Clip("birds", 1), B.Clip("crickets", 1) };
		// Both players get an interval of 2 and start on their own.
		ambience.interval = 2;
		ambience.playAutomatically = true;
		music_randomShruggs music = B.Obj("music", null, new Vector3(-12, 0, -16)).AddComponent<music_randomShruggs>();
		music.player = music.gameObject.AddComponent<AudioSource>();
		music.sounds = new[] { B.Clip("tune1", 1), B.Clip("tune2", 1), B.Clip("tune3", 1) };
		music.interval = 2;
		music.playAutomatically = true;

		GUIPanelManager panels = B.Obj("panels", null, new Vector3(12, 0, -12)).AddComponent<GUIPanelManager>();
		// There are two panels, each with an elements child holding a title. The panel buttons
		// below pass 0 and 1, which index this array.
		panels.panels = new GUIPanel[2];
		for (int i = 0; i < 2; i++)
		{
			panels.panels[i] = B.Obj("panel" + i, panels.transform, Vector3.zero).AddComponent<GUIPanel>();
			panels.panels[i].elements = B.Obj("panel" + i + "Elements", panels.panels[i].transform, Vector3.zero);
			B.Text("title", panels.panels[i].elements.transform, Vector3.zero, "Panel " + i);
		}

		PointsGrid grid = B.Obj("pointsGrid", null, new Vector3(-3, -20, -20)).AddComponent<PointsGrid>();
		grid.x = 3;
		grid.y = 3;
		// There are nine points for the 3 by 3 grid. Point i sits at x 3*(i%3), y 3*(i/3), so i 5
		// lands at (6, 3, 0).
		for (int i = 0; i < 9; i++)
			B.Obj("gridPoint" + i, grid.transform, new Vector3(3 * (i % 3), 3 * (i / 3), 0)).AddComponent<PointForMover>();
		PointBasedMover mover = B.Obj("mover", null, new Vector3(0, -20, -20)).AddComponent<PointBasedMover>();
		mover.speed = 50;
		mover.mover = B.Obj("moverBody", mover.transform, Vector3.zero).transform;

		GameObject randomNumberObj = B.Obj("randomNumber", null, new Vector3(0, 8, -16));
		randomNumber dice = randomNumberObj.AddComponent<randomNumber>();
		dice.msg = B.Text("number", randomNumberObj.transform, Vector3.zero, "");

		// The scroller is built here so the roadScrollerStart row below can name it as its target.
		RoadPartManager scroller = RoadScroller();

		// Each row holds the button name, target component, method and argument. A null argument
		// makes GazeButton add the listener without one. The boxed 0 for panel0Button is not null,
		// so it is passed.
		object[][] buttons =
		{
			new object[] { "playSfx", ac, "playSfx", ac.lib.notifAlert },
			new object[] { "changeMusic", ac, "changeMusic", ac.lib.bgMusic },
			new object[] { "stopMusic", ac, "stopMusic", null },
			new object[] { "stopAllSounds", ac, "stopAllSounds", null },
			new object[] { "panel0Button", panels, "switchPanel", 0 },
			new object[] { "panel1Button", panels, "switchPanel", 1 },
			new object[] { "setUpGrid", grid, "SetUp", null },
			new object[] { "moveRandomly", mover, "moveRandomly", grid },
			new object[] { "stopMoving", mover, "stopMoving", null },
			new object[] { "randomNumberTest", dice, "test", null },
			new object[] { "roadScrollerStart", scroller, "start", null },
		};
		for (int i = 0; i < buttons.Length; i++)
		{
			object[] b = buttons[i];
			// Columns are 3 apart from x -7.5 to 7.5, and rows start at y 3 and step down by 3.
			// Row 7 lands at (-4.5, 0, 0), and the eleven rows fill one row of six and one of
			// five.
			B.GazeButton((string)b[0], bench, new Vector3(3 * (i % 6) - 7.5f, 3 - 3 * (i / 6), 0), (Object)b[1], (string)b[2], b[3]);
		}

		// The rotator follows the camera's yaw while its target is gazed at.
		GameObject rotatorObj = B.Obj("rotator", null, new Vector3(12, 0, 2));
		rotator rot = rotatorObj.AddComponent<rotator>();
		// cameraTransform is the gaze camera that Rider created, so the rotator follows the
		// player's view.
		rot.parent = cameraTransform;
		rot.follower = B.Obj("rotatorFollower", rotatorObj.transform, Vector3.zero).transform;
		// The follower starts turned to yaw 300.
		rot.follower.eulerAngles = new Vector3(0, 300, 0);
		rot.smoothFactor = 0.1f;
		// The target has no onFocus call. Gaze entering and leaving it only starts and stops the
		// following.
		gazeInteract rotatorTarget = B.GazeButton("rotatorTarget", rotatorObj.transform, Vector3.zero, null, null);
		rotatorTarget.onGazeEnter.AddListener(rot, "follow");
		rotatorTarget.onGazeExit.AddListener(rot, "unFollow");

		// The sign turns toward the same camera.
		B.Obj("lookAtSign", null, new Vector3(-12, 4, -6)).AddComponent<lookAt>().target = cameraTransform;

		GameObject roachObj = B.Obj("roach", null, new Vector3(12, -4, -6));
		roach bug = roachObj.AddComponent<roach>();
		// The roach's sprite sits on a child object, while its animator sits on the roach object
		// itself.
		bug.sprite = B.Sprite("roachSprite", roachObj.transform, Vector3.zero, "roach", Color.white);
		bug.spriteAnimator = roachObj.AddComponent<tk2dSpriteAnimator>();
		bug.speed = 0.05f;
		bug.life = 1;
		bug.spawnRange = 1;

		GameObject blinker = B.Obj("blinker", null, new Vector3(-12, -4, -6));
		blinker.AddComponent<blinkChildren>();
		// Three light sprites sit one unit apart, at x 0, 1 and 2 under the blinker.
		for (int i = 0; i < 3; i++)
			B.Sprite("blink" + i, blinker.transform, new Vector3(i, 0, 0), "light", Color.white);

		// Culling runs last and builds a grid of its own, independent of the bench buttons.
		Culling();
	}

	// Two road parts of its own far off, and a holder of two rows of spawn points.
	static RoadPartManager RoadScroller()
	{
		// At x 1000 the scroller's parts lie well away from the ride road and its triggers.
		RoadPartManager scroller = B.Obj("roadScroller", null, new Vector3(1000, 0, 0)).AddComponent<RoadPartManager>();
		for (int i = 0; i < 2; i++)
		{
			// Parts are 30 apart with their end points 30 ahead, so part 0 ends at z 30, where
			// part 1 begins.
			RoadPart part = B.Obj("scrollPart" + i, scroller.transform, new Vector3(0, 0, 30 * i)).AddComponent<RoadPart>();
			part.endPoint = B.Obj("endPoint", part.transform, new Vector3(0, 0, 30)).transform;
			scroller.parts.Add(part);
		}
		scroller.trafficHolder = B.Obj("trafficHolder", scroller.transform, Vector3.zero).transform;
		for (int i = 0; i < 2; i++)
		{
			// The two rows sit at x -4 and 4. Each holds four spawn points at z 10, 20, 30 and 40.
			Transform row = B.Obj("row" + i, scroller.trafficHolder, new Vector3(8 * i - 4, 0, 0)).transform;
			for (int k = 0; k < 4; k++)
				B.Obj("spawnPoint", row, new Vector3(0, 0, 10 + 10 * k));
		}
		return scroller;
	}

	// 2x2 cells along the start of the ride: rows along z (5..75, 85..155), columns at x 0 and 20.
	static void Culling()
	{
		CullingManager culling = B.Obj("culling", null, Vector3.zero).AddComponent<CullingManager>();
		culling.partsMatrix.rows = new CullingManager.Row[2];
		culling.allParts = new GameObject[4];
		for (int r = 0; r < 2; r++)
		{
			// The row and column elements are written in place, as array elements, and each cell's
			// part goes into its own slot.
			culling.partsMatrix.rows[r].columns = new CullingManager.Column[2];
			for (int c = 0; c < 2; c++)
			{
				// A cell's centre is (20c, 0, 40 + 80r), and its box is 20 wide and 70 deep. Cell
				// 1,1 is centred at (20, 0, 120).
				GameObject cell = B.Obj("cell" + r + c, culling.transform, new Vector3(20 * c, 0, 40 + 80 * r));
				B.Box(cell, new Vector3(20, 10, 70), true);
				CullingPart part = cell.AddComponent<CullingPart>();
				part.meshes = new[] { B.Obj("mesh", cell.transform, Vector3.zero).AddComponent<MeshRenderer>() };
				// allParts takes cell r,c at index 2r + c: cell 0,1 at 1 and cell 1,0 at 2.
				part.objects = culling.allParts[2 * r + c] = B.Obj("props", cell.transform, Vector3.zero);
				// The props object is both the part's objects and the single entry it deactivates.
				part.objectsToDeactive = new[] { part.objects };
				culling.partsMatrix.rows[r].columns[c].part = part;
			}
		}
	}
}
