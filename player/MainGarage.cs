/*
 * Builds the garage at the garage spot and wires its gaze targets to three controllers. garageBike
 * handles bike focus, selection and the buy prompts, modeSelection handles the gear and the three
 * ride modes, and EnvSelection handles the environment button and its choices. Every object is
 * made first and the controllers' fields are filled at the end, so each field points at something
 * that already exists. It reads crosshair and Build.ring, so MainScene.Build must set both before
 * calling it.
 */
using UnityEngine;
using B = global::Build;

// The garage of the Main scene (SCENES.md). Gaze targets stand on a wall at z 10, rows 3 apart
// (y 3: gear and modes, y -3: bikes, y -6: environments, the buy prompt at y 0 to the right);
// straight ahead (0, 0, 10) is only the sign, so the default gaze selects nothing.
public static partial class MainScene
{
	static GameObject Garage(Transform spot)
	{
		GameObject garage = B.Obj("garage", null, Vector3.zero);
		// The garage is made with no parent and then takes the spot's world pose, so every local
		// position below is measured from the spot.
		garage.transform.position = spot.position;
		garage.transform.rotation = spot.rotation;
		Transform g = garage.transform;
		garageBike gb = garage.AddComponent<garageBike>();
		tk2dTextMesh sign = B.Text("textBikeSelect", g, new Vector3(0, 0, 10), "Look at a bike to ride");

		// The buy prompt: the text sits on buyNowCall itself, as fadeOutBuyNow hides the text's
		// object and only buyNowCall is shown again.
		GameObject buyNowCall = B.Obj("buyNowCall", g, new Vector3(7.5f, 0, 10));
		gb.buyNow = buyNowCall.AddComponent<tk2dTextMesh>();
		gb.buyNow.text = "Buy this bike?";
		// Alpha 0 keeps the prompt text invisible until something fades it in.
		gb.buyNow.color = new Color(1, 1, 1, 0);
		// Each buy button passes its own string to buyNowBike, one for each bike.
		B.GazeButton("buyBlue", buyNowCall.transform, new Vector3(-1.5f, 0, 0), gb, "buyNowBike", "bike_ride_blue_bike");
		B.GazeButton("buyOrange", buyNowCall.transform, new Vector3(1.5f, 0, 0), gb, "buyNowBike", "bike_ride_orange_bike");
		// The whole prompt, its buttons included, starts inactive.
		buyNowCall.SetActive(false);

		GameObject bikes = B.Obj("bikes", g, new Vector3(0, -3, 10));
		gb.bikes = new Collider[3];
		for (int n = 1; n <= 3; n++)
		{
			// For n 1 to 3, the displays sit at x -3, 0 and 3. n is passed to bikeSelected and
			// bikeFocused, while gb.bikes holds their colliders at index n - 1.
			gazeInteract bike = B.GazeButton("bike" + n + "Display", bikes.transform, new Vector3(3 * n - 6, 0, 0), gb, "bikeSelected", n);
			bike.onGazeEnter.AddListener(gb, "bikeFocused", n);
			bike.onGazeExit.AddListener(gb, "bikeOutFocused");
			gb.bikes[n - 1] = bike.GetComponent<Collider>();
		}

		GameObject blackOut = B.Obj("blackOut", g, new Vector3(0, 0, 11));
		// The two black halves start fully transparent, five units either side of centre.
		B.Sprite("blackOutLeft", blackOut.transform, new Vector3(-5, 0, 0), "black", new Color(0, 0, 0, 0));
		B.Sprite("blackOutRight", blackOut.transform, new Vector3(5, 0, 0), "black", new Color(0, 0, 0, 0));

		// The side collider starts inactive, 15 to the left at rider height.
		GameObject sideCollider = B.Obj("sideCollider", g, new Vector3(-15, 0, 0), false);
		B.Box(sideCollider, new Vector3(1, 10, 20), true);
		gazeInteract side = sideCollider.AddComponent<gazeInteract>();

		// Modes: the gear shows them; timeTrailBuy stands in front of time while it is locked.
		GameObject modes = B.Obj("modes", g, new Vector3(0, 3, 10));
		modeSelection ms = modes.AddComponent<modeSelection>();
		// The gear sits at x -6 on the y 3 row, left of the mode buttons. Those are at x -3, 0 and
		// 3 under modes.
		gazeInteract gear = B.GazeButton("gear", g, new Vector3(-6, 3, 10), ms, "showModes");
		string[] modeNames = { "single", "double", "time" };
		string[] modeCalls = { "modeChangeSingle", "modeChangeDouble", "modeChangeTime" };
		for (int i = 0; i < 3; i++)
		{
			// The mode buttons share the enter and exit handlers, and each has its own change
			// call.
			gazeInteract m = B.GazeButton(modeNames[i], modes.transform, new Vector3(3 * i - 3, 0, 0), ms, modeCalls[i]);
			m.onGazeEnter.AddListener(ms, "onFocusEnter");
			m.onGazeExit.AddListener(ms, "onFocusExit");
		}
		// The "time" mode button is at x 3, z 10. This button at (3, 3, 9) is one unit nearer, so
		// while it is active it is hit first.
		gazeInteract timeTrailBuy = B.GazeButton("timeTrailBuy", g, new Vector3(3, 3, 9), gb, "buyNowBike", "bike_ride_time_trail");
		timeTrailBuy.onGazeEnter.AddListener(ms, "setEnvBalck");
		timeTrailBuy.gameObject.SetActive(false);
		// Entering the side collider calls both modeSelection and garageBike.
		side.onGazeEnter.AddListener(ms, "setEnvSame");
		side.onGazeEnter.AddListener(gb, "fadeOutBuyNow");

		// Environments.
		GameObject env = B.Obj("env", g, new Vector3(0, -6, 10));
		EnvSelection es = env.AddComponent<EnvSelection>();
		gazeInteract envButton = B.GazeButton("envButton", g, new Vector3(-6, -6, 10), es, "showEnv");
		// Desert and snow sit at x 0 and 3 on the y -6 row, right of the environment button at x
		// -6.
		gazeInteract desert = B.GazeButton("desert", env.transform, Vector3.zero, es, "envDesert");
		gazeInteract snow = B.GazeButton("snow", env.transform, new Vector3(3, 0, 0), es, "envSnow");
		foreach (gazeInteract e in new[] { desert, snow })
		{
			e.onGazeEnter.AddListener(es, "onFocusEnter");
			e.onGazeExit.AddListener(es, "onFocusExit");
		}

		// One showRoom material is given to both garageBike and modeSelection, so both work on the
		// same instance.
		Material showRoom = new Material { name = "showRoom" };
		gb.crossHair = crosshair;
		gb.buyNowCall = buyNowCall;
		gb.blackOut = blackOut;
		gb.mode = modes;
		gb.sound = B.Clip("bikeFocus", 0.5f);
		gb.showRoom = showRoom;
		gb.Pooster = new Material { name = "Pooster" };
		gb.bikeSelf = new Material { name = "bikeSelf" };
		gb.showroomColor = new Color(0.95f, 0.95f, 0.95f, 1);
		gb.colorDull = new Color(0.2f, 0.2f, 0.2f, 1);

		ms.bikes = bikes;
		ms.Env = env;
		ms.modes = modes;
		ms.textBikeSelect = sign.gameObject;
		ms.sideCollider = sideCollider;
		ms.blackOut = blackOut;
		ms.timeTrailBuy = timeTrailBuy.gameObject;
		// Each animation holds a single one-second clip, which is also its default.
		ms.GearAnim = B.Anim(gear.gameObject, 1, "gearSpin");
		ms.gameMOde = B.Anim(modes, 1, "modesShow");
		ms.crossHair = crosshair;
		ms.showRoom = showRoom;
		ms.normal = Color.white;
		ms.selected = Color.yellow;

		es.env = env;
		es.mode = modes;
		es.textBikeSelect = sign.gameObject;
		es.crossHair = crosshair;
		es.EnvAnim = B.Anim(env, 1, "envShow");
		es.mazineAnim = B.Anim(envButton.gameObject, 1, "envButtonIdle");
		return garage;
	}
}
