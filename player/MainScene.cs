/*
 * Builds the Main scene in a fixed order. It makes the root with the game manager and its
 * companion components, then the rider and camera, then the HUD on the camera. Next come the
 * follower carrying the police targets and the traffic limiter, the two police vans, the three
 * pools, and finally the road, the garage and the bench. rootObj, crosshair, cameraTransform and
 * Build.ring are filled during Build and read by the garage and bench builders. Root fields such
 * as Bike, character and policeIntatiate become listener targets in later steps. Layer 8 is what
 * the gaze camera casts on, and layer 9 holds traffic.
 */
using UnityEngine;
using B = global::Build;

// The Main scene as the editor would hold it (SCENES.md): the root, the rider, the road with its
// parts, the pools and the police; the garage is in MainGarage.cs.
public static partial class MainScene
{
	static GameObject rootObj;
	static tk2dSprite crosshair;
	static Transform cameraTransform;

	/// <summary>
	/// A box 30 wide, 4 high and 1 deep lies across the whole road. The rider passes through it at
	/// the randomizer, the check points, the stations, the crossings and the roadside camera.
	/// </summary>
	static readonly Vector3 across = new Vector3(30, 4, 1);

	public static void Build(bool gamepad)
	{
		rootObj = B.Obj("root", null, Vector3.zero);
		Root r = rootObj.AddComponent<Root>();
		// The same GameManager is stored in Root.game and kept locally for the settings below.
		GameManager game = r.game = rootObj.AddComponent<GameManager>();
		r.animations = rootObj.AddComponent<AnimationsLibrary>();
		r.fot = rootObj.AddComponent<FOT>();
		r.fot.animationLength = 60;
		r.Prefs = rootObj.AddComponent<playerPrefs>();
		Buttons buttons = rootObj.AddComponent<Buttons>();
		controller ctl = rootObj.AddComponent<controller>();
		rootObj.AddComponent<controllerGamepadBridge>();
		rootObj.AddComponent<mouseController>().Controller = ctl;
		r.CB = rootObj.AddComponent<Cardboard>();
		r.audioHandler = Audio(rootObj);
		game.gamePadSupport = gamepad;
		game.railwayCrossing = true;
		// 1 << 9 is 512, the traffic layer that VehiclePool puts every vehicle on and that the
		// vans' Mask uses.
		game.trafficLayer = 1 << 9;

		Transform spot = B.Obj("garageSpot", null, Vector3.zero).transform;
		// Rider sets cameraTransform and r.Bike, which the HUD lines below read, so it has to come
		// first.
		Character character = Rider(r, spot);
		Transform hud = cameraTransform;
		Bike bike = r.Bike;

		// The HUD on the camera.
		bike.speedShow = B.Text("speed", hud, new Vector3(0, -1, 3), "0 Km/Hr");
		bike.distance = B.Text("distance", hud, new Vector3(1, -1, 3), "0.0 Km");
		bike.checkPointTimer = B.Text("checkPointTimer", hud, new Vector3(0, 1, 3), "");
		bike.inGameText = B.Text("inGameText", hud, new Vector3(0, 0.5f, 3), "");
		bike.inGameText.color = new Color(1, 1, 1, 0);
		character.fotParent = B.Obj("fotParent", hud, new Vector3(0, 0.3f, 3)).transform;
		character.flashLight = B.Sprite("flashLight", hud, new Vector3(0, 0, 1), "flash", new Color(1, 1, 1, 0));
		crosshair = B.Sprite("crosshair", hud, new Vector3(0, 0, 3), "crosshair", Color.white);
		// The ring is set here, before Garage and Bench make any gaze button, so every button gets
		// it as loadingSprite.
		B.ring = B.Sprite("loadingRing", hud, new Vector3(0, 0, 3), "tr", Color.white);
		bike.glassCrack = B.Sprite("glassCrack", hud, new Vector3(0, 0, 1), "glassCrack", Color.white).gameObject;
		bike.glassCrack.SetActive(false);
		bike.nitroEffect = B.Sprite("nitroEffect", hud, new Vector3(0, 0, 1), "nitro", new Color(1, 1, 1, 0));
		bike.nitroEffectGameObject = bike.nitroEffect.gameObject;
		// The tutorial starts inactive, and each of its four hints starts at alpha 0.
		game.tutorialBus = B.Obj("tutorialBus", hud, new Vector3(0, 0.5f, 3), false);
		string[] hints = { "Lean your head to steer", "Now lean right", "Now lean left", "Well done! Ride on" };
		foreach (string hint in hints)
			B.Text("hint", game.tutorialBus.transform, Vector3.zero, hint).color = new Color(1, 1, 1, 0);
		GameObject countdown = B.Obj("countdown", hud, new Vector3(0, 0.5f, 3));
		countdown.AddComponent<setactivechild>();
		// The countdown's children are made in the order 3, 2, 1, GO.
		foreach (string step in new[] { "3", "2", "1", "GO" })
			B.Text("count" + step, countdown.transform, Vector3.zero, step);
		buttons.exitImage = B.Sprite("exitPrompt", hud, new Vector3(0, 0, 2), "exitPrompt", new Color(1, 1, 1, 0));
		buttons.exitImageObj = buttons.exitImage.gameObject;
		// Both prompts start inactive and transparent.
		buttons.exitImageObj.SetActive(false);
		buttons.garageImage = B.Sprite("garagePrompt", hud, new Vector3(0, 0, 2), "garagePrompt", new Color(1, 1, 1, 0));
		buttons.garageImageObj = buttons.garageImage.gameObject;
		buttons.garageImageObj.SetActive(false);
		r.Prefs.message = B.Text("message", hud, new Vector3(0, -0.5f, 3), "Thank you! Unlocked.");
		r.Prefs.message.color = new Color(1, 1, 1, 0);

		// The follower carries the police van's targets and the traffic limiter behind the rider.
		GameObject follower = B.Obj("follower", null, Vector3.zero);
		follower.AddComponent<rotFollow>();
		Transform[] targets = new Transform[4];
		string[] targetNames = { "forward", "back", "left", "right" };
		// The forward and back targets sit 15 ahead of and behind the follower, and left and right
		// sit 4 to either side. Each carries a 2-unit trigger box.
		Vector3[] targetPositions = { new Vector3(0, 0, 15), new Vector3(0, 0, -15), new Vector3(-4, 0, 0), new Vector3(4, 0, 0) };
		for (int i = 0; i < 4; i++)
		{
			targets[i] = B.Obj(targetNames[i], follower.transform, targetPositions[i]).transform;
			B.Box(targets[i].gameObject, new Vector3(2, 2, 2), true);
		}
		// The limiter lies 40 behind the follower. It is 60 wide, so it spans the whole road, and
		// it is found by its tag.
		GameObject limiter = B.Obj("trafficLimiter", follower.transform, new Vector3(0, 0, -40));
		limiter.tag = "trafficLimiter";
		B.Box(limiter, new Vector3(60, 10, 2), true);

		LensFlare sun = B.Obj("sun", null, new Vector3(0, 100, 300)).AddComponent<LensFlare>();

		GameObject police = B.Obj("police", null, Vector3.zero);
		// r.policeIntatiate has to be set before VehiclePool, which makes it the Alarm pickup's
		// target.
		r.policeIntatiate = police.AddComponent<PoliceEvent>();
		r.policeIntatiate.policeVanInstance = Van("policeVan", police.transform, targets);
		r.policeIntatiate.policeVanInstanceduo = Van("policeVan2", police.transform, targets);

		// VehiclePool reads r.Bike and r.policeIntatiate, and ObjectsPool reads r.Bike and
		// r.character, so both run after Rider and the police.
		r.vehiclePool = VehiclePool(r);
		r.objectsPool = ObjectsPool(r);
		r.commonPool = B.Obj("commonPool", null, Vector3.zero).AddComponent<Pool>();
		GameObject fot = Prefab("FOT", r.commonPool);
		// Prefab has already added the PoolObject, so GetComponent finds it. The new FOTobject is
		// stored both there and locally.
		FOTobject fotObject = fot.GetComponent<PoolObject>().fotObject = fot.AddComponent<FOTobject>();
		fotObject.coloredText = B.Text("text", fot.transform, Vector3.zero, "");
		fotObject.outline = B.Text("outline", fot.transform, Vector3.zero, "");

		// Road instantiates the vehicle pool's last prefab, the fuel, so it must follow
		// VehiclePool. Garage needs the HUD's crosshair and ring, and Bench parents buttons to the
		// garage it returns.
		game.road = Road(r, sun);
		game.garage = Garage(spot);
		Bench(game.garage.transform);
		game.garageSpot = spot;
	}

	static AudioLibrary Audio(GameObject root)
	{
		AudioLibrary lib = root.AddComponent<AudioLibrary>();
		lib.Police = Source(root, "Police");
		lib.random = Source(root, "random");
		lib.bikeAudio = Source(root, "bikeAudio");
		lib.bikeAudioOtherSingleTon = Source(root, "bikeAudioOtherSingleTon");
		lib.BgSound = Source(root, "BgSound");
		lib.SFX = Source(root, "SFX");
		// SFX is the only source that gets a clip in advance. The other clips are kept on the
		// library for code to play.
		lib.SFX.clip = B.Clip("select", 0.5f);
		lib.bike1Clips = Clips("bike1");
		lib.bike2Clips = Clips("bike2");
		lib.bike3Clips = Clips("bike3");
		lib.bikeCrash = B.Clip("bikeCrash", 2);
		lib.bikeNitro = B.Clip("bikeNitro", 1);
		// The music clips are sixty seconds long, and the effects range from half a second to two.
		lib.backGroundMusicGarage = B.Clip("garageMusic", 60);
		lib.inGame = B.Clip("inGameMusic", 60);
		lib.inGameLoop = B.Clip("inGameLoop", 60);
		lib.selectionSound = B.Clip("selection", 0.5f);
		return lib;
	}

	static AudioSource Source(GameObject root, string name)
	{
		return B.Obj(name, root.transform, Vector3.zero).AddComponent<AudioSource>();
	}

	// A bike's engine sounds: start, the gears up, brake and nitro sequences, in its nine slots.
	static AudioClip[] Clips(string bike)
	{
		// Each bike gets nine one-second clips named by bike and slot, such as "bike2_4".
		AudioClip[] clips = new AudioClip[9];
		for (int i = 0; i < 9; i++)
			clips[i] = B.Clip(bike + "_" + i, 1);
		return clips;
	}

	static Character Rider(Root r, Transform spot)
	{
		GameObject ch = B.Obj("character", null, spot.position);
		ch.tag = "character";
		// The chained assignments store one Character in both Root.character and the local
		// variable.
		Character character = r.character = ch.AddComponent<Character>();
		character.adrenalineColor = Color.yellow;

		GameObject head = B.Obj("head", ch.transform, Vector3.zero);
		CharacterHead h = r.chartcterHead = character.head = head.AddComponent<CharacterHead>();
		B.Box(head, new Vector3(0.5f, 0.5f, 0.5f), true);
		// A kinematic body with no gravity lets the head's trigger box report contacts while code,
		// not physics, moves it.
		Kinematic(head);
		h.character = character;
		h.follow = true;
		// stored and rotatingHead are siblings under head. The camera hangs under rotatingHead,
		// then cameraShake.
		h.stored = B.Obj("stored", head.transform, Vector3.zero).transform;
		h.rotatingHead = B.Obj("rotatingHead", head.transform, Vector3.zero).transform;
		h.cameraShake = B.Obj("cameraShake", h.rotatingHead, Vector3.zero).transform;
		GameObject cam = B.Obj("camera", h.cameraShake, Vector3.zero);
		// 1 << 8 is 256, the layer that GazeButton puts every gaze target on.
		cam.AddComponent<gazeCaster>().mask = 1 << 8;
		cameraTransform = cam.transform;
		character.headTrans = head.transform;

		GameObject bk = B.Obj("bike", ch.transform, Vector3.zero);
		bk.tag = "character";
		// One Bike is stored in Root, Character and CharacterHead.
		Bike bike = r.Bike = character.bike = h.bike = bk.AddComponent<Bike>();
		character.bikeTrans = bk.transform;
		bike.lookForTag = "traffic";
		bike.startSpeed = 60;
		bike.topSpeed = 150;
		bike.acceleration = 1;
		bike.speedAfterBrakeApply = 80;
		bike.bikeSensetivty = 5;
		// The bike's animation has two one-second clips, and bikeAcclerate is its default.
		bike.bikeAnim = B.Anim(bk, 1, "bikeAcclerate", "bikeBrake");
		B.Box(bk, new Vector3(1, 1.5f, 2), true);
		Kinematic(bk);
		bike.headParent = B.Obj("headParent", bk.transform, Vector3.zero).transform;
		bike.rayCastPoint = B.Obj("rayCastPoint", bk.transform, new Vector3(0, 0.5f, 1)).transform;
		// The jump collider lies half a unit below the bike and starts inactive. It carries the
		// same tag as the bike.
		bike.jumpCollider = B.Obj("jumpCollider", bk.transform, new Vector3(0, -0.5f, 0));
		bike.jumpCollider.tag = "character";
		B.Box(bike.jumpCollider, new Vector3(1, 0.5f, 2), true);
		bike.jumpCollider.SetActive(false);
		bike.nitroAnim = B.Obj("nitroAnim", bk.transform, Vector3.zero, false);
		r.game.bikesModel = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// The three models, bike1 to bike3, start inactive under the bike, indexed 0 to 2 in
			// bikesModel.
			GameObject model = r.game.bikesModel[i] = B.Obj("bike" + (i + 1), bk.transform, Vector3.zero, false);
			GameObject hands = B.Obj("hands", model.transform, Vector3.zero);
			// Each model's hands hold six half-second clips, and bike_wheely is their default.
			B.Anim(hands, 0.5f, "bike_wheely", "bike_brake", "bike_left_turn_start", "bike_right_turn_start", "bike_left_turn_end", "bike_right_turn_end");
			hands.AddComponent<bikeHandAnim>();
		}
		return character;
	}

	static void Kinematic(GameObject go)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
	}

	static GameObject Van(string name, Transform police, Transform[] targets)
	{
		// Both vans start inactive under the police object and share the same four follower
		// targets.
		GameObject v = B.Obj(name, police, Vector3.zero, false);
		PoliceVan van = v.AddComponent<PoliceVan>();
		// The targets arrive in the order of targetNames: forward, back, left, right.
		van.forward = targets[0];
		van.back = targets[1];
		van.left = targets[2];
		van.right = targets[3];
		van.vanHolder = B.Obj("vanHolder", v.transform, Vector3.zero).transform;
		van.vanChildTransform = B.Obj("vanChild", van.vanHolder, Vector3.zero).transform;
		van.flashLightRed = B.Obj("flashLightRed", v.transform, Vector3.zero);
		van.flashLightBlue = B.Obj("flashLightBlue", v.transform, Vector3.zero);
		van.flashLightRed2 = B.Obj("flashLightRed2", v.transform, Vector3.zero);
		van.flashLightBlue2 = B.Obj("flashLightBlue2", v.transform, Vector3.zero);
		van.backLight = B.Obj("backLight", v.transform, Vector3.zero);
		van.backLight2 = B.Obj("backLight2", v.transform, Vector3.zero);
		van.tyre1 = B.Anim(B.Obj("tyre1", v.transform, Vector3.zero), 1, "tyre");
		van.tyre2 = B.Anim(B.Obj("tyre2", v.transform, Vector3.zero), 1, "tyre");
		van.tyre3 = B.Anim(B.Obj("tyre3", v.transform, Vector3.zero), 1, "tyre");
		van.tyre4 = B.Anim(B.Obj("tyre4", v.transform, Vector3.zero), 1, "tyre");
		// Two clip names include the van's name. For "policeVan" they are "DualAttack1policeVan1"
		// and "DualAttackpoliceVan1", and vanChild gets the same names without the trailing 1.
		van.turnVan = B.Anim(v, 3, "SideChase", "PoliceVanSlips1", "PoliceVanSlips2", "DualAttack1" + name + "1", "DualAttack" + name + "1");
		van.vanChild = B.Anim(van.vanChildTransform.gameObject, 3, "DualAttack1" + name, "DualAttack" + name);
		van.Mask = 1 << 9;
		// The van's box is 2.5 by 2 by 5. The bumper's 3.5 by 2 by 6 box around it reaches past it
		// on every horizontal side.
		B.Box(v, new Vector3(2.5f, 2, 5), true);
		GameObject bumper = B.Obj("bumper", v.transform, Vector3.zero);
		B.Box(bumper, new Vector3(3.5f, 2, 6), true);
		// A hit on the bumper calls stopVan on its own van.
		bumper.AddComponent<disableSelfOnHit>().onHit.AddListener(van, "stopVan");
		return v;
	}

	// An inactive prefab under the pool, carrying its PoolObject.
	static GameObject Prefab(string name, Pool pool)
	{
		GameObject go = B.Obj(name, pool.transform, Vector3.zero, false);
		go.AddComponent<PoolObject>();
		// Each call grows prefabs by one and appends, so a prefab's index is its creation order
		// within that pool.
		System.Array.Resize(ref pool.prefabs, pool.prefabs.Length + 1);
		pool.prefabs[pool.prefabs.Length - 1] = go;
		return go;
	}

	static Pool VehiclePool(Root r)
	{
		Pool pool = B.Obj("vehiclePool", null, Vector3.zero).AddComponent<Pool>();
		// Twelve vehicles, v1 to v12, are tagged traffic and put on layer 9.
		for (int i = 1; i <= 12; i++)
		{
			GameObject v = Prefab("v" + i, pool);
			v.tag = "traffic";
			v.layer = 9;
			B.Box(v, new Vector3(2, 1.5f, 4), true);
			TrafficVehicle car = v.GetComponent<PoolObject>().vehicle = v.AddComponent<TrafficVehicle>();
			car.triggers = new GameObject[2];
			for (int side = 0; side < 2; side++)
			{
				// The two close-call boxes sit 2.5 to either side of the vehicle, and each reports
				// adrenaline 1 to its own vehicle.
				GameObject closeCall = car.triggers[side] = B.Obj("closeCall", v.transform, new Vector3(side == 0 ? -2.5f : 2.5f, 0, 0));
				B.Box(closeCall, new Vector3(1.5f, 1.5f, 4), true);
				closeCall.AddComponent<disableSelfOnHit>().onHit.AddListener(car, "reportAdrenaline", 1);
			}
			car.rayCast = B.Obj("rayCast", v.transform, new Vector3(0, 0, 2)).transform;
			car.Indicatorleft = B.Obj("indicatorLeft", v.transform, Vector3.zero);
			car.Indicatorright = B.Obj("indicatorRight", v.transform, Vector3.zero);
			car.tyre1 = B.Anim(B.Obj("tyre1", v.transform, Vector3.zero), 1, "tyre");
			car.tyre2 = B.Anim(B.Obj("tyre2", v.transform, Vector3.zero), 1, "tyre");
			// Only v11 gets a third tyre.
			if (i == 11)
				car.tyre3 = B.Anim(B.Obj("tyre3", v.transform, Vector3.zero), 1, "tyre");
			// The box 1.2 above each vehicle calls the bike's jumpConditionReSeting, like the
			// ground box of each road part.
			car.jumpReSetting = B.Trigger("jumpReSetting", v.transform, new Vector3(0, 1.2f, 0), new Vector3(2, 0.5f, 4), r.Bike, "jumpConditionReSeting");
		}
		// The prefab order after the vehicles is Nitro, Alarm, Fuel. Fuel is last, which Road
		// relies on when it takes the last prefab.
		Pickup("Nitro", pool, r.Bike, "nitroBoost");
		Pickup("Alarm", pool, r.policeIntatiate, "collectAbleItem");
		GameObject fuel = Prefab("Fuel", pool);
		fuel.tag = "Fuel";
		B.Box(fuel, new Vector3(2, 2, 2), true);
		// Fuel gets a TrafficVehicle and a disableSelfOnHit with no listeners added here.
		fuel.GetComponent<PoolObject>().vehicle = fuel.AddComponent<TrafficVehicle>();
		fuel.AddComponent<disableSelfOnHit>();
		return pool;
	}

	// A pickup calls target.method when the rider touches it, then hides itself.
	static void Pickup(string name, Pool pool, Object target, string method)
	{
		GameObject go = Prefab(name, pool);
		B.Box(go, new Vector3(2, 2, 2), true);
		disableSelfOnHit hit = go.AddComponent<disableSelfOnHit>();
		hit.onHit.AddListener(target, method);
		// Besides the target's call, the hit also deactivates the pickup's own object.
		hit.onHit.AddListener(go, "SetActive", false);
	}

	static Pool ObjectsPool(Root r)
	{
		Pool pool = B.Obj("objectsPool", null, Vector3.zero).AddComponent<Pool>();
		Prefab("desert_railing_00", pool);
		Prefab("desert_railing_01", pool);
		// The ramp trigger sits 1.5 to the side of its prop and calls jumpConditionSeting, the
		// call that vehicles and ground reset.
		B.Trigger("ramp", Prefab("desert_nearObject_00", pool).transform, new Vector3(1.5f, 0, 0), new Vector3(4, 1, 4), r.Bike, "jumpConditionSeting");
		GameObject roadsideCamera = Prefab("desert_nearObject_01", pool);
		B.Obj("pole", roadsideCamera.transform, new Vector3(10, 0, 0));
		// The camera trigger spans the road and calls flashLightShow on the rider.
		B.Trigger("cameraTrigger", roadsideCamera.transform, new Vector3(0, 1, 0), across, r.character, "flashLightShow");
		Prefab("desert_nearObject_02", pool);
		// Each area adds a station and a crossing, in this order: desert station, desert crossing,
		// snow station, snow crossing.
		foreach (string area in new[] { "desert", "snow" })
		{
			GameObject station = Prefab(area + "_PoliceStation", pool);
			PoliceCarDemo demo = station.AddComponent<PoliceCarDemo>();
			GameObject van = B.Obj("demoVan", station.transform, new Vector3(12, 0, 0));
			demo.tranformPostion = van.transform;
			demo.PoliceVan = B.Anim(van, 2, "PoliceVan");
			demo.tyre1 = B.Anim(B.Obj("tyre1", van.transform, Vector3.zero), 1, "tyre");
			demo.tyre2 = B.Anim(B.Obj("tyre2", van.transform, Vector3.zero), 1, "tyre");
			demo.flashLight = van.AddComponent<LensFlare>();
			// The trigger across the road calls start on the station's demo, and the crossing's
			// trigger calls startRail.
			B.Trigger("trigger", station.transform, new Vector3(0, 1, 0), across, demo, "start");

			GameObject crossing = Prefab(area + "_RailWayObject", pool);
			railWayTrack rail = crossing.AddComponent<railWayTrack>();
			rail.railBarricates = B.Anim(crossing, 2, "barriers");
			rail.backTrigger = B.Obj("backTrigger", crossing.transform, new Vector3(0, 0, -5), false);
			B.Trigger("trigger", crossing.transform, new Vector3(0, 1, 0), across, rail, "startRail");
		}
		GameObject barricades = Prefab("PoliceBarricates", pool);
		// The blocks are 3 wide and centred at these x values. The missing 1.5 leaves a gap from 0
		// to 3 between the block ending at 0 and the one starting at 3.
		foreach (float x in new[] { -7.5f, -4.5f, -1.5f, 4.5f, 7.5f })
		{
			GameObject block = B.Obj("block", barricades.transform, new Vector3(x, 0, 0));
			block.tag = "traffic";
			// Unlike the other boxes here, these are solid colliders, not triggers.
			B.Box(block, new Vector3(3, 2, 1), false);
		}
		return pool;
	}

	static RoadManager Road(Root r, LensFlare sun)
	{
		GameObject roadObj = B.Obj("road", null, Vector3.zero);
		RoadManager road = roadObj.AddComponent<RoadManager>();
		road.Mood = sun;
		road.desertFog = new Color(0.9f, 0.8f, 0.6f);
		road.desertMood = new Color(1, 0.9f, 0.7f);
		road.snowFog = new Color(0.85f, 0.9f, 1);
		road.snowMood = new Color(0.8f, 0.9f, 1);
		road.nitroMood = new Color(0.4f, 0.6f, 1);
		// The normal mood starts as the desert colour.
		road.normalMood = road.desertMood;
		road.vehicleHolder = B.Obj("vehicles", null, Vector3.zero).transform;
		road.lanes = Lanes();
		// Six parts are built, and Part bends parts 3 and 4.
		for (int i = 0; i < 6; i++)
			road.parts.Add(Part(i, roadObj.transform, road, r));
		// Part 0 carries one fuel pickup ahead of the start.
		GameObject fuel = Object.Instantiate(r.vehiclePool.prefabs[r.vehiclePool.prefabs.Length - 1]);
		fuel.transform.SetParent(road.parts[0].transform);
		fuel.transform.localPosition = new Vector3(0, 0, 80);
		fuel.SetActive(true);
		return road;
	}

	static RoadManager.Lane[] Lanes()
	{
		RoadManager.Lane[] lanes = new RoadManager.Lane[4];
		// Each of the four lanes starts with an empty list of path points, written into its array
		// element in place.
		for (int i = 0; i < 4; i++)
			lanes[i].pathPoints = new System.Collections.Generic.List<Transform>();
		return lanes;
	}

	// A part is 200 long along z; parts 3 and 4 bend to a side. All start parked far above the road,
	// as RoadManager.reset leaves the unused ones.
	static RoadPart Part(int index, Transform roadObj, RoadManager road, Root r)
	{
		// bend is -1 for part 3, 1 for part 4 and 0 for the rest.
		int bend = index == 3 ? -1 : index == 4 ? 1 : 0;
		// The parts are named "p1 (0)" to "p1 (5)" and start 5000 above the road.
		GameObject p = B.Obj("p1 (" + index + ")", roadObj, new Vector3(0, 5000, 0));
		RoadPart part = p.AddComponent<RoadPart>();
		part.manager = road;
		part.selfTransform = p.transform;
		part.lanes = Lanes();
		// The end point lies 200 along the centre line, where the part's curve ends.
		part.endPoint = Along(B.Obj("endPoint", p.transform, Vector3.zero), bend, 200, 0, 0).transform;
		GameObject lanes = B.Obj("lanes", p.transform, Vector3.zero);
		part.lanesHolder = lanes.transform;
		part.trafficLanes = lanes;
		// Lanes 0 and 1 come toward the rider; 4 and 5 are the same places for the single-side mode.
		float[] xs = { -7, -3, 3, 7, -7, -3 };
		// Each of the six lanes gets ten points at 10, 30 and so on up to 190 along the part. Lane
		// l is offset by xs[l].
		for (int l = 0; l < 6; l++)
		{
			Transform lane = B.Obj("lane" + l, lanes.transform, Vector3.zero).transform;
			for (int k = 0; k < 10; k++)
			{
				GameObject point = Along(B.Obj("point" + k, lane, Vector3.zero), bend, 10 + 20 * k, xs[l], 0);
				point.AddComponent<MeshRenderer>();
				// Only lanes 0 and 1 are turned half round, facing back along the road.
				if (l < 2)
					point.transform.Rotate(0, 180, 0);
			}
		}
		// The randomizer lies halfway along the part, one unit up, and calls setUpNextPart.
		part.randomizerObject = Along(B.Trigger("randomizerTrigger", p.transform, Vector3.zero, across, road, "setUpNextPart"), bend, 100, 0, 1);
		// All three check points sit at 150 along the part and start inactive. Each calls its own
		// method on the road.
		part.checkPointStarter = CheckPoint("checkPointStarter", p.transform, bend, road, "startCheckPoint");
		part.checkPoint = CheckPoint("checkPoint", p.transform, bend, road, "checkPointTrigger");
		part.checkPointMode2 = CheckPoint("checkPointMode2", p.transform, bend, road, "checkPointMode2");
		part.railingHolders = B.Obj("railings", p.transform, Vector3.zero).transform;
		// One railing stands 10 to the left at 50 along the part, and one 10 to the right at 150.
		Along(B.Obj("railing", part.railingHolders, Vector3.zero), bend, 50, -10, 0);
		Along(B.Obj("railing", part.railingHolders, Vector3.zero), bend, 150, 10, 0);
		part.nearObjectHolders = B.Obj("nearObjects", p.transform, Vector3.zero).transform;
		// The near objects lie at 40, 100 and 160 along the part.
		for (int k = 0; k < 3; k++)
			Along(B.Obj("nearObject", part.nearObjectHolders, Vector3.zero), bend, 40 + 60 * k, 0, 0);
		part.fillerHolders = B.Obj("fillers", p.transform, Vector3.zero).transform;
		part.farObjectHolders = B.Obj("far", p.transform, Vector3.zero).transform;
		part.desertEnv = B.Obj("desertEnv", p.transform, Vector3.zero);
		part.snowEnv = B.Obj("snowEnv", p.transform, Vector3.zero, false);
		part.snowEnvVariation = B.Obj("snowEnvVariation", part.snowEnv.transform, Vector3.zero).transform;
		B.Obj("variation0", part.snowEnvVariation, Vector3.zero);
		B.Obj("variation1", part.snowEnvVariation, Vector3.zero);
		// One box under the whole part, bend included.
		B.Trigger("ground", p.transform, new Vector3(17 * bend, -1, 100), new Vector3(30 + 35 * bend * bend, 1.2f, 200), r.Bike, "jumpConditionReSeting");
		return part;
	}

	// Places go d along the part's centre line and offset to its right, at height y, turned with
	// the road: a bend turns 20 degrees over the part's 200 and ends where the next part starts.
	static GameObject Along(GameObject go, int bend, float d, float offset, float y)
	{
		float yaw = 0;
		Vector3 centre = new Vector3(0, y, d);
		if (bend != 0)
		{
			// The radius is 200 over π/9, about 573, so an arc of 200 turns π/9, that is 20
			// degrees. At d 100, turn is 10 degrees, giving x about 8.7 times bend, z about 99.5
			// and yaw 10 times bend.
			double radius = 200 / (System.Math.PI / 9), turn = d / radius;
			centre = new Vector3((float)(bend * radius * (1 - System.Math.Cos(turn))), y, (float)(radius * System.Math.Sin(turn)));
			yaw = (float)(bend * turn * 180 / System.Math.PI);
		}
		go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		// The offset is turned with the road, so lanes, railings and points stay parallel to the
		// curve.
		go.transform.localPosition = centre + go.transform.localRotation * new Vector3(offset, 0, 0);
		return go;
	}

	static GameObject CheckPoint(string name, Transform part, int bend, RoadManager road, string method)
	{
		// Every check point is placed 150 along the part, one unit up, with the box across the
		// road. It starts inactive, and a hit calls the named method on the road.
		GameObject go = Along(B.Obj(name, part, Vector3.zero), bend, 150, 0, 1);
		go.tag = "Check_Point";
		B.Box(go, across, true);
		go.AddComponent<disableSelfOnHit>().onHit.AddListener(road, method);
		go.SetActive(false);
		return go;
	}
}
