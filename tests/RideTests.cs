/*
 * Ride tests start Main, mostly with FirstTime=1 so the tutorial is skipped, set a seed and gaze
 * at bike 1. They then advance the static engine in short waits and check the live objects reached
 * from Root.ins. Until is the base loop: RideTo waits on distance, SteerTo leans and counter-leans
 * by tilt, and CatchNitro chains both to reach a placed nitro. The seeds fix traffic and pickups,
 * so the positions and counts asserted here repeat from run to run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The ride (jobs 2, 9-15, 21, 24) driven by gaze, head tilt, keys and seeded runs.
public class RideTests
{
	// Gazes at bike 1 until the ride starts; stops at the first frames of the ride.
	static void StartRide(Harness h, int seed)
	{
		// The seed goes in before the look, so the draws made when the ride starts follow it.
		h.Run("seed " + seed, "look bike1Display");
		Until(h, () => !Root.ins.game.inGarage, 5);
	}

	// Runs the game a twentieth of a second at a time until done() holds.
	static void Until(Harness h, System.Func<bool> done, float seconds = 30)
	{
		// Runs up to seconds * 20 steps of 0.05 s, which is 600 for the default 30 s, and stops as
		// soon as done() holds.
		for (int i = 0; i < seconds * 20 && !done(); i++)
			h.Run("wait 0.05");
		// The loop also ends when the steps run out, so this line fails the test on a timeout.
		Assert.True(done());
	}

	static void RideTo(Harness h, float z)
	{
		// Also stops when the rider no longer moves, so a crash ends the wait instead of running
		// out the 30 s.
		Until(h, () => Root.ins.character.transform.position.z >= z || !Root.ins.character.isMoving);
	}

	// Leans toward x until half way there, then the other way as long: the bike ends straight at x.
	static void SteerTo(Harness h, float x)
	{
		float from = Rider.x;
		// A positive tilt moves the rider toward lower x (see LeaningTheHeadSteers), so going
		// right needs -20.
		int tilt = x > from ? -20 : 20, frames = 0;
		h.Run("tilt " + tilt);
		// Each step is 0.017 s, about a sixtieth of a second, and the count is capped at 60
		// frames, roughly one second.
		for (; Mathf.Abs(Rider.x - from) < Mathf.Abs(x - from) / 2 && frames < 60; frames++)
			h.Run("wait 0.017");
		// The counter-lean lasts as many sixtieths as the lean took: 30 frames give a 0.5 s
		// counter-tilt.
		h.Run("tilt " + -tilt, Frames(frames), "tilt 0");
	}

	// Rides until a nitro is placed ahead, then steers into it.
	static void CatchNitro(Harness h)
	{
		Transform nitro = null;
		// The assignment inside the lambda keeps the nitro found, and the final check in Until
		// leaves it set.
		Until(h, () => (nitro = Vehicles().Find(v => v.name == "Nitro(Clone)")) != null, 60);
		Assert.InRange(nitro.position.x, -8, 8);
		// Starts leaning 40 units short of the nitro, which leaves road for both the lean and the
		// counter-lean.
		RideTo(h, nitro.position.z - 40);
		SteerTo(h, nitro.position.x);
		Until(h, () => Root.ins.Bike.bikeState == Bike.bikeStates.Nitro, 5);
	}

	/// <summary>
	/// Invariant culture keeps a dot as the decimal point in the command. For example, 70 frames
	/// become about 1.17 s.
	/// </summary>
	static string Frames(int n) => "wait " + (n / 60f).ToString(System.Globalization.CultureInfo.InvariantCulture);

	static Vector3 Rider => Root.ins.character.transform.position;

	static GameObject Hint(int i) => Root.ins.game.tutorialBus.transform.GetChild(i).gameObject;

	/// <summary>
	/// Takes a snapshot of the holder's children at the time of the call; cars added later are not
	/// in the list.
	/// </summary>
	static List<Transform> Vehicles()
	{
		List<Transform> list = new List<Transform>();
		Transform holder = Root.ins.game.road.vehicleHolder;
		for (int i = 0; i < holder.childCount; i++)
			list.Add(holder.GetChild(i));
		return list;
	}

	[Theory]
	[InlineData("0", false)]
	[InlineData("1", true)]
	public void MainAppliesTheSavedVRMode(string saved, bool vr)
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1", "Pref_VRmode=" + saved))
		{
			h.Run("wait 0.1");
			Assert.Equal(vr, Root.ins.CB.VRModeEnabled);
		}
	}

	[Fact]
	public void ARideRuns()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			StartRide(h, 1);
			Bike bike = Root.ins.Bike;
			RoadManager road = Root.ins.game.road;
			AudioSource engine = Root.ins.audioHandler.bikeAudio;
			Assert.False(Root.ins.game.tutorialBus.activeSelf);
			Assert.Equal("bike1_0", engine.playingClip.name);
			// At the start the shown speed is still below bikeSpeed; 1.2 s later it has caught up.
			Assert.True(int.Parse(bike.speedShow.text.Split(' ')[0]) < bike.bikeSpeed);

			h.Run("wait 1.2");
			Assert.Equal(bike.bikeSpeed + " Km/Hr", bike.speedShow.text);
			Assert.Equal(Color.yellow, bike.speedShow.color);
			Assert.Equal("bike1_1", engine.playingClip.name);
			float speed = bike.bikeSpeed;
			// 70 frames, about 1.17 s, raise the speed by exactly 1.
			h.Run(Frames(70));
			Assert.Equal(speed + 1, bike.bikeSpeed);

			// 0.1 km every 200 / speed seconds (about 3.3 s at 61).
			Assert.Equal("0.0 Km", bike.distance.text);
			h.Run("wait 1.2");
			// After about 3.6 s of riding, the text reads 0.1Km, with no space.
			Assert.Equal("0.1Km", bike.distance.text);

			// Each randomizer trigger places the next part at the end of the last one and fills
			// the part ahead with traffic on the lanes (x = ±3, ±7, give or take 1), which drives on.
			Until(h, () => road.checkPointCounter == 2);
			// The part just placed begins where the current part ends.
			Assert.Equal(road.parts[road.currentPartIndex].endPoint.position, road.parts[road.lastIndexPart].transform.position);
			List<Transform> cars = Vehicles();
			Assert.NotEmpty(cars);
			Dictionary<Transform, float> z = new Dictionary<Transform, float>();
			foreach (Transform car in cars)
			{
				Assert.Matches(@"^v\d+\(Clone\)$", car.name);
				float x = Mathf.Abs(car.position.x);
				Assert.True(Mathf.Abs(x - 3) <= 1 || Mathf.Abs(x - 7) <= 1, car.name + " off the lanes at " + car.position);
				// z is kept so that, half a second later, every car must have moved toward +z.
				z[car] = car.position.z;
			}
			h.Run("wait 0.5");
			foreach (Transform car in cars)
				Assert.True(car.position.z > z[car]);
			Until(h, () => road.checkPointCounter == 3);
			Assert.Equal(road.parts[road.currentPartIndex].endPoint.position, road.parts[road.lastIndexPart].transform.position);
			Assert.Equal("bike1_7", engine.playingClip.name);
			Assert.True(engine.loop);
		}
	}

	[Fact]
	public void TheFirstRideTeachesSteering()
	{
		using (Harness h = new Harness("Main"))
		{
			StartRide(h, 1);
			Bike bike = Root.ins.Bike;
			Assert.True(Root.ins.game.tutorialBus.activeSelf);
			Assert.True(Hint(0).activeSelf);
			h.Run("wait 0.5");
			Assert.Equal(1f, Hint(0).GetComponent<tk2dTextMesh>().color.a);
			// The tutorial holds the bike at 25.
			Assert.Equal(25f, bike.bikeSpeed);

			// Leaning left past x = -3 asks to lean right.
			SteerTo(h, -3.5f);
			Assert.True(Rider.x < -3);
			h.Run("wait 1");
			Assert.Equal(1, Root.ins.game.intialTrailChild);
			Assert.Equal(1f, Hint(1).GetComponent<tk2dTextMesh>().color.a);
			Assert.Equal(0f, Hint(0).GetComponent<tk2dTextMesh>().color.a);
			// FirstTime is not saved yet after the first step.
			Assert.Null(h.Pref("FirstTime"));
			Assert.Equal(25f, bike.bikeSpeed);

			// Leaning back past 0 ends the tutorial and starts the ride proper.
			h.Run("tilt -20");
			// Holding tilt -20 moves the rider right until FirstTime is written, for up to 2 s.
			Until(h, () => h.Pref("FirstTime") != null, 2);
			h.Run("tilt 0");
			Assert.True(Rider.x > 0);
			Assert.Equal("1", h.Pref("FirstTime"));
			Assert.False(Root.ins.game.firstTime);
			Assert.InRange(bike.bikeSpeed, 60, 61);
			h.Run("wait 0.5");
			Assert.True(Hint(3).activeSelf);
			// Hint 3 shows 0.5 s after the tutorial ends, and 2.5 s later the whole bus is hidden.
			h.Run("wait 2.5");
			Assert.False(Root.ins.game.tutorialBus.activeSelf);
		}
	}

	[Fact]
	public void TheTutorialWaitsForTheLimitsAndHasNoTraffic()
	{
		using (Harness h = new Harness("Main"))
		{
			StartRide(h, 1);
			SteerTo(h, 2);
			// Short of x = 3, nothing advances. Past 3, the trail jumps straight to hint 2 and
			// skips hint 1.
			Assert.InRange(Rider.x, 0.5f, 3);
			Assert.Equal(0, Root.ins.game.intialTrailChild);
			SteerTo(h, 3.5f);
			Assert.True(Rider.x > 3);
			Assert.Equal(2, Root.ins.game.intialTrailChild);
			Assert.True(Hint(2).activeSelf);
			Assert.False(Hint(1).activeSelf);

			// Back toward the middle, still right of 0: not done yet.
			SteerTo(h, 1);
			Assert.InRange(Rider.x, 0.1f, 3);
			Assert.Null(h.Pref("FirstTime"));
			// Riding to z = 300 passes at least three checkpoints without a single car being
			// spawned.
			RideTo(h, 300);
			Assert.True(Root.ins.game.road.checkPointCounter >= 3);
			Assert.Empty(Vehicles());
		}
	}

	[Fact]
	public void LeaningTheHeadSteers()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			StartRide(h, 1);
			Transform bike = Root.ins.Bike.transform;
			foreach (int tilt in new[] { 20, -20 })
			{
				string side = tilt > 0 ? "left" : "right";
				float x = Rider.x;
				h.Run("tilt " + tilt, "wait 0.2");
				// eulerAngles.y lies in [0, 360), so a value of 350 becomes -10 here.
				float yaw = bike.eulerAngles.y > 180 ? bike.eulerAngles.y - 360 : bike.eulerAngles.y;
				// A positive tilt gives a negative yaw and moves the rider to lower x.
				Assert.Equal(-System.Math.Sign(tilt), System.Math.Sign(yaw));
				Assert.Equal(-System.Math.Sign(tilt), System.Math.Sign(Rider.x - x));
				Assert.True(Root.ins.game.handAnim.IsPlaying("bike_" + side + "_turn_start"));
				h.Run("tilt " + -tilt, "wait 0.2", "tilt 0", "wait 0.05");
				Assert.True(Root.ins.game.handAnim.IsPlaying("bike_" + (tilt > 0 ? "right" : "left") + "_turn_end"));
			}
		}
	}

	[Fact]
	public void TheBrakeWorksAbove100()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			StartRide(h, 2);
			Bike bike = Root.ins.Bike;
			float speed = bike.bikeSpeed;
			// Early in the ride, Space changes neither the speed nor the state.
			h.Run("key Space");
			Assert.Equal(speed, bike.bikeSpeed);
			Assert.Equal(Bike.bikeStates.normal, bike.bikeState);

			CatchNitro(h);
			SteerTo(h, 0);
			// At the nitro's 230, Space drops the speed to 80 and switches to brake.
			h.Run("key Space");
			Assert.Equal(80f, bike.bikeSpeed);
			Assert.Equal(Bike.bikeStates.brake, bike.bikeState);
			h.Run("wait 1.85");
			// 1.85 s later the speed is back at 140 to 142, and acceleration reads 2.
			Assert.InRange(bike.bikeSpeed, 140, 142);
			Assert.Equal(Bike.bikeStates.normal, bike.bikeState);
			Assert.Equal(2f, bike.acceleration);
		}
	}

	[Fact]
	public void SteeringIntoACarCrashes()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			StartRide(h, 1);
			Transform car = null;
			// Picks a car more than 50 units ahead, which leaves room to steer into its line.
			Until(h, () => (car = Vehicles().Find(v => v.position.z > Rider.z + 50)) != null);
			SteerTo(h, car.position.x);
			Until(h, () => !Root.ins.character.isMoving, 10);
			Assert.Equal("bikeCrash", Root.ins.audioHandler.bikeAudioOtherSingleTon.playingClip.name);
			Assert.False(Root.ins.Bike.GetComponent<Rigidbody>().isKinematic);
			Assert.False(Root.ins.chartcterHead.GetComponent<Rigidbody>().isKinematic);
			// The garage comes back between 5.8 s and 6.1 s after the stop, with the rider placed
			// at garageSpot.
			h.Run("wait 5.8");
			Assert.False(Root.ins.game.inGarage);
			h.Run("wait 0.3");
			Assert.True(Root.ins.game.inGarage);
			Assert.True(Root.ins.game.garage.activeSelf);
			Assert.Equal(Root.ins.game.garageSpot.position, Rider);

			// The rider is back on a kinematic bike: gazing at bike 1 starts a new ride.
			h.Gaze("bike1Display");
			Assert.False(Root.ins.game.inGarage);
			float speed = Root.ins.Bike.bikeSpeed;
			h.Run(Frames(70));
			Assert.Equal(speed + 1, Root.ins.Bike.bikeSpeed);
		}
	}

	[Fact]
	public void PassingCloseToACarScoresOnce()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			StartRide(h, 1);
			Character character = Root.ins.character;
			// With seed 1, the first close call gives exactly one point and one count in
			// closeCalls.
			Until(h, () => character.adrenalinePoints > 0);
			Assert.Equal(1, character.adrenalinePoints);
			Assert.Equal(1, Root.ins.policeIntatiate.closeCalls);
			// The passed car is the one whose first trigger is off, and its second trigger is off
			// too.
			Transform car = Vehicles().Find(v => !v.GetComponent<TrafficVehicle>().triggers[0].activeSelf);
			Assert.True(Mathf.Abs(car.position.x - Rider.x) < 4);
			Assert.False(car.GetComponent<TrafficVehicle>().triggers[1].activeSelf);

			// The floating text rises by FOT.distance, then goes back to the pool.
			Transform fot = h.Find("FOT(Clone)").transform;
			Assert.Equal(character.fotParent, fot.parent);
			Assert.Equal("close call", fot.GetComponent<FOTobject>().coloredText.text);
			h.Run("wait 1.2");
			// After 1.2 s the text sits at exactly distance. 0.6 s later it is hidden and back
			// under commonPool.
			Assert.Equal(Root.ins.fot.distance, fot.localPosition.y, 3);
			Assert.Equal(1, character.adrenalinePoints);
			h.Run("wait 0.6");
			Assert.False(fot.gameObject.activeSelf);
			Assert.Equal(Root.ins.commonPool.transform, fot.parent);
		}
	}

	[Fact]
	public void ANitroBoostsForFourSeconds()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			StartRide(h, 2);
			Bike bike = Root.ins.Bike;
			RoadManager road = Root.ins.game.road;
			AudioSource other = Root.ins.audioHandler.bikeAudioOtherSingleTon;
			CatchNitro(h);
			// Catching the nitro sets 230 at once, along with the nitro mood color and sound.
			Assert.Equal(230f, bike.bikeSpeed);
			Assert.Equal(road.nitroMood, road.Mood.color);
			Assert.Equal("bikeNitro", other.playingClip.name);
			h.Run("wait 0.1");
			Assert.Equal(Color.green, bike.speedShow.color);

			SteerTo(h, 0);
			// The boost still holds 230 after 3.3 s more.
			h.Run("wait 3.3");
			Assert.Equal(230f, bike.bikeSpeed);
			// The ten steps bring the speed down from 230 to topSpeed, never past either.
			for (int i = 0; i < 25; i++)
			{
				h.Run("wait 0.1");
				Assert.InRange(bike.bikeSpeed, bike.topSpeed, 230f);
			}
			Assert.True(Root.ins.character.isMoving);
			Assert.Equal(bike.topSpeed, bike.bikeSpeed);
			Assert.Equal(Bike.bikeStates.normal, bike.bikeState);
			Assert.Equal(road.normalMood, road.Mood.color);
			Assert.Null(other.playingClip);
			Assert.Equal(Color.green, bike.speedShow.color);
		}
	}

	[Fact]
	public void RidingOverTheFuelRefills()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			// Found before the ride starts, because the fuel is already placed at z = 50.
			GameObject fuel = h.Find("Fuel(Clone)");
			StartRide(h, 1);
			Assert.False(Root.ins.game.reFillFuel);
			Assert.Equal(50f, fuel.transform.position.z, 3);
			RideTo(h, 60);
			Assert.True(Root.ins.game.reFillFuel);
			Assert.False(fuel.activeSelf);
			// Riding past z = 60 hides the fuel and returns it to vehiclePool.
			Assert.Equal(Root.ins.vehiclePool.transform, fuel.transform.parent);
		}
	}

	// Single side: lanes 0 and 1 from holders 4 and 5 in travel order; double side: holders 0 and
	// 1 back to front, so their cars come toward the rider.
	[Theory]
	[InlineData("single", "lane4", "lane5", 1)]
	[InlineData("double", "lane0", "lane1", -1)]
	public void TheModeSetsTheLanes(string mode, string lane0, string lane1, int direction)
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			// Looks at the sign first so that each look is a new gaze, then holds gear and the
			// mode for 2.5 s each.
			h.Run("look textBikeSelect", "wait 0.2", "look gear", "wait 2.5", "look " + mode, "wait 2.5");
			StartRide(h, 1);
			RoadManager.Lane[] lanes = Root.ins.game.road.lanes;
			string[] names = { lane0, lane1, "lane2", "lane3" };
			for (int i = 0; i < 4; i++)
			{
				List<Transform> points = lanes[i].pathPoints;
				Assert.Equal(names[i], points[0].parent.name);
				int sign = i < 2 ? direction : 1;
				Assert.Equal(sign, System.Math.Sign(points[1].position.z - points[0].position.z));
			}
			Transform car = null;
			// A car at negative x must move in the sign of direction.
			Until(h, () => (car = Vehicles().Find(v => v.position.x < 0)) != null);
			float z = car.position.z;
			h.Run("wait 0.5");
			Assert.Equal(direction, System.Math.Sign(car.position.z - z));
		}
	}

	// A spawn takes a hidden copy of that car from the pool; a new copy is made only when none is free.
	[Fact]
	public void SpawnsReusePooledCars()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			StartRide(h, 1);
			RoadManager road = Root.ins.game.road;
			bool reused = false;
			for (int fill = 0; fill < 6 && !reused; fill++)
			{
				// Stops 2 units before the randomizer trigger, so the free cars are listed just
				// before the next fill.
				RideTo(h, road.parts[road.currentPartIndex].randomizerObject.transform.position.z - 2);
				List<GameObject> free = new List<GameObject>();
				Transform pool = Root.ins.vehiclePool.transform;
				for (int i = 0; i < pool.childCount; i++)
					if (pool.GetChild(i).name.StartsWith("v") && pool.GetChild(i).name.EndsWith("(Clone)"))
						free.Add(pool.GetChild(i).gameObject);
				Dictionary<string, int> copies = new Dictionary<string, int>();
				foreach (GameObject car in free)
					copies[car.name] = Count(car.name);
				int counter = road.checkPointCounter;
				Until(h, () => road.checkPointCounter > counter);
				foreach (GameObject car in free)
					Assert.True(car.activeSelf || Count(car.name) == copies[car.name], "a new " + car.name + " while one was free");
				// Tries up to six fills and stops at the first one that reuses a free car.
				reused = free.Exists(car => car.activeSelf);
			}
			Assert.True(reused);
		}
	}

	static int Count(string name)
	{
		int n = 0;
		foreach (GameObject go in Engine.objects)
			if (go.name == name)
				n++;
		return n;
	}
}
