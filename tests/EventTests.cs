/*
 * Rides the Main scene with fixed seeds and checks the wanted level, chases, barricades and trail,
 * the checkpoint and time-trial runs, the railway crossing, the ramp and the roadside flash. Ride
 * starts a seeded ride on bike 1, Until advances it in steps until a condition holds, and SteerTo
 * leans the rider toward a lateral x. Stars, Active, PartOf and Shown read game state: the private
 * stars field, an active object by name, the road part under it and the visible message.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 16-20: police chase, checkpoint run, time-trial mode, railway crossing, jump and the
// roadside camera. Each ride is made repeatable by its seed; the seeds were found by trying rides.
public class EventTests
{
	static PoliceEvent Police { get { return Root.ins.policeIntatiate; } }
	static RoadManager Road { get { return RoadManager.instance; } }
	static Bike Bike { get { return Root.ins.Bike; } }

	// A ride on bike 1 without the tutorial.
	static Harness Ride(int seed)
	{
		// The caller owns the returned Harness and disposes it with using; the 2.5 s look at
		// bike1Display starts the ride.
		Harness h = new Harness("Main", false, "FirstTime=1");
		h.Run("seed " + seed, "look bike1Display", "wait 2.5");
		return h;
	}

	// Runs the ride a step at a time until done holds; false if the seconds run out first.
	static bool Until(Harness h, Func<bool> done, float seconds, string step = "0.1")
	{
		// Checks done before each step and once after the last, so a condition already true costs
		// no time; for 25 s at 0.1 that is about 250 steps.
		for (float t = 0; t < seconds; t += float.Parse(step, CultureInfo.InvariantCulture))
		{
			if (done())
				return true;
			h.Run("wait " + step);
		}
		return done();
	}

	// Leans toward x on the straight road, as a rider watching the road would, for the seconds.
	static void SteerTo(Harness h, float x, float seconds)
	{
		for (float t = 0; t < seconds; t += 0.1f)
		{
			// The heading error is the angle to a point at x, 20 units ahead of the rider, minus
			// the bike's heading, both from Atan2 and turned to degrees by 57.3.
			Vector3 me = Root.ins.character.transform.position, f = Bike.transform.forward;
			float err = (MathF.Atan2(x - me.x, 20) - MathF.Atan2(f.x, f.z)) * 57.3f;
			// Tilts by minus half the error, capped at 10 either way: from x 0 heading straight
			// toward x -12 the error is about -31 degrees, giving 15.5, capped to 10.
			h.Run("tilt " + Math.Clamp(-err * 0.5f, -10, 10).ToString(CultureInfo.InvariantCulture), "wait 0.1");
		}
		// Levels the tilt again so that later waits ride straight.
		h.Run("tilt 0");
	}

	static string Stars()
	{
		// Reads the private stars field by reflection and compares its string form, such as zero
		// or one; if the field is missing, GetField gives null and this throws.
		return typeof(PoliceEvent).GetField("stars", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Police).ToString();
	}

	// The active object of that name, or null.
	static GameObject Active(string name)
	{
		// Returns the first match that is active in the hierarchy, so inactive objects of the same
		// name are skipped.
		foreach (GameObject go in Engine.objects)
			if (go.name == name && go.activeInHierarchy)
				return go;
		return null;
	}

	static bool Shows(string name)
	{
		return Active(name) != null;
	}

	// The road part an object placed on the road stands on.
	static string PartOf(string name)
	{
		// Climbs three parents from the object to the road part, whose name the tests compare with
		// p1 (0) to p1 (2); an inactive object makes Active give null and this throw.
		return Active(name).transform.parent.parent.parent.name;
	}

	static string Shown()
	{
		// A message faded to zero alpha counts as none, so an old text does not match.
		return Bike.inGameText.color.a > 0 ? Bike.inGameText.text : "";
	}

	[Fact]
	public void CloseCallsRaiseTheWantedLevelEarly()
	{
		using (Harness h = Ride(1))
		{
			Assert.Equal(3, Police.closeCallsLimit);
			Assert.True(Until(h, () => Police.policeActivated, 25));
			// Activation before 30 s with exactly three close calls shows the calls raised the
			// level, not the quiet timer.
			Assert.True(Engine.time < 30);
			Assert.Equal(3, Police.closeCalls);
			Assert.NotEqual("zero", Stars());
			Assert.True(Police.policeStation);
		}
	}

	[Fact]
	public void ThirtyQuietSecondsRaiseTheWantedLevel()
	{
		using (Harness h = Ride(1))
		{
			// Off the lanes' side, no car passes close.
			SteerTo(h, -12, 28);
			// After 28 s off the lanes the stars are still zero; 4 more seconds raise one star
			// with no close call.
			Assert.Equal("zero", Stars());
			SteerTo(h, -12, 4);
			Assert.True(Police.policeActivated);
			Assert.Equal(0, Police.closeCalls);
			Assert.Equal("one", Stars());
		}
	}

	[Fact]
	public void StarsClimbOneStepAtATime()
	{
		using (Harness h = Ride(10))
		{
			// From one to three stars canGoForward turns off, on, then off again; at three the
			// dual attack starts and the close-call limit rises from 3 to 4.
			Assert.True(Until(h, () => Stars() == "one", 20));
			Assert.False(Police.canGoForward);
			Assert.True(Until(h, () => Stars() == "two", 50));
			Assert.True(Police.canGoForward);
			Assert.Equal(3, Police.closeCallsLimit);
			Assert.True(Until(h, () => Stars() == "three", 50));
			Assert.True(Police.dualAttack);
			Assert.False(Police.canGoForward);
			Assert.Equal(4, Police.closeCallsLimit);
		}
	}

	[Fact]
	public void PassingTheStationPlaysTheDemoThenTheVanChases()
	{
		using (Harness h = Ride(1))
		{
			Assert.True(Until(h, () => Shows("desert_PoliceStation(Clone)"), 20));
			Assert.Contains(PartOf("desert_PoliceStation(Clone)"), new[] { "p1 (0)", "p1 (1)", "p1 (2)" });
			Animation demo = Active("desert_PoliceStation(Clone)").GetComponent<PoliceCarDemo>().PoliceVan;
			Assert.True(Until(h, () => demo.IsPlaying("PoliceVan"), 10));
			double passed = Engine.time;
			GameObject van = Police.policeVanInstance;
			Assert.True(Until(h, () => van.activeSelf, 8));
			// The demo clip lasts 2 s: half of it, then a third.
			Assert.InRange(Engine.time - passed, 1.5, 1.9);
			h.Run("wait 0.5");
			Assert.True(Police.policeFollwoing);
			Transform right = h.Find("right").transform;
			// Half a second on, the van rides beside the right marker, within 0.5 in x and 2 in z.
			Assert.InRange(van.transform.position.x, right.position.x - 0.5f, right.position.x + 0.5f);
			Assert.InRange(van.transform.position.z, right.position.z - 2, right.position.z + 2);
		}
	}

	[Fact]
	public void NitroDuringAChaseCallsOffTheVan()
	{
		using (Harness h = Ride(18))
		{
			// By 32.5 s into this seed the van is following; reaching the nitro ends the chase and
			// deactivates the police, and 4 s later the van is gone.
			h.Run("wait 32.5");
			Assert.True(Police.policeFollwoing);
			// The nitro waits at x -3, z 1300.
			SteerTo(h, -3, 2.5f);
			Assert.Equal(Bike.bikeStates.Nitro, Bike.bikeState);
			Assert.False(Police.policeFollwoing);
			Assert.False(Police.policeActivated);
			h.Run("wait 4");
			Assert.False(Police.policeVanInstance.activeSelf);
		}
	}

	[Fact]
	public void BarricadesFollowThreeStars()
	{
		using (Harness h = Ride(28))
		{
			Assert.True(Until(h, () => Stars() == "three", 20));
			Assert.True(Until(h, () => Shows("PoliceBarricates(Clone)"), 60));
			Assert.Contains(PartOf("PoliceBarricates(Clone)"), new[] { "p1 (0)", "p1 (1)", "p1 (2)" });
			// On this ride the near-object roll succeeds too: the barricades keep their holder.
			Assert.Equal(1, Active("PoliceBarricates(Clone)").transform.parent.childCount);
			// The barricades raise the level to four stars and leave the police inactive.
			Assert.Equal("four", Stars());
			Assert.True(Police.barricates);
			Assert.False(Police.policeActivated);
		}
	}

	// Riding straight on, the rider does not steer to the alarms: the trail ends in a crash. Left
	// for the garage, it ends there: no timer, and the next ride neither spawns alarms nor fails it.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FourStarTrailEndsInACrashOrWithTheRide(bool leave)
	{
		using (Harness h = Ride(12))
		{
			// Both cases reach the four-star trail within 90 s, with its message shown and the
			// first collectible set.
			Assert.True(Until(h, () => Police.timeTrail, 90));
			Assert.Equal(Root.ins.timeTrailTwoText, Shown());
			Assert.True(Root.ins.game.collectibleItem1);
			if (leave)
			{
				Assert.True(Until(h, () => Bike.checkPointTimer.text != "", 10));
				// Two Escape presses return to the garage and clear the timer; the next ride then
				// runs 45 s without alarms or a timer and keeps top speed at 150.
				h.Run("key Escape", "key Escape", "wait 0.2");
				Assert.Equal("", Bike.checkPointTimer.text);
				h.Gaze("bike1Display");
				Assert.False(Root.ins.game.inGarage);
				Assert.False(Until(h, () => Shows("Alarm(Clone)") || Bike.checkPointTimer.text != "", 45));
				Assert.Equal(150, Bike.topSpeed);
				return;
			}
			// Riding on, the rider stops within 50 s with fewer than four items, the failure
			// message shows, the trail ends and top speed reads 170.
			Assert.True(Until(h, () => !Root.ins.character.isMoving, 50));
			Assert.True(Root.ins.game.itemCollected < 4);
			Assert.Equal(Root.ins.timeTrailTwoDieText, Shown());
			Assert.False(Police.timeTrail);
			Assert.Equal(170, Bike.topSpeed);
		}
	}

	[Fact]
	public void TrafficDensityFollowsThePolice()
	{
		using (Harness h = Ride(1))
		{
			h.Run("wait 2");
			// Traffic density starts at 5 and reaches 20 within 10 s of the police activating.
			Assert.Equal(5, Root.ins.game.trafficDensity);
			Assert.True(Until(h, () => Police.policeActivated, 25));
			Assert.True(Until(h, () => Root.ins.game.trafficDensity == 20, 10));
		}
	}

	[Fact]
	public void CheckpointRunCountsDownAndCheckpointsAddTime()
	{
		using (Harness h = Ride(18))
		{
			Assert.True(Until(h, () => Shows("checkPointStarter"), 60));
			// The starter appears only after more than seven checkpoints, with the police
			// inactive, directly under a p1 road part.
			Assert.True(Road.checkPointCounter > 7);
			Assert.False(Police.policeActivated);
			Assert.Contains(Active("checkPointStarter").transform.parent.name, new[] { "p1 (0)", "p1 (1)", "p1 (2)" });
			Assert.True(Until(h, () => Road.checkPointStartBool, 10));
			Assert.Equal(Root.ins.timeTrailOneText, Shown());
			// Each countdown object must show within 6 s of the one before, and the timer text
			// must read 26 within 2 s of GO.
			foreach (string step in new[] { "count3", "count2", "count1", "countGO" })
				Assert.True(Until(h, () => h.Find(step).activeSelf, 6), step);
			Assert.True(Until(h, () => Bike.checkPointTimer.text == "26", 2));
			float last = 26;
			// The lambda compares each sample with the one before and keeps last updated, so it
			// stops at the first jump of more than 1 s, a checkpoint adding time, which leaves the
			// timer between 18.8 and 19.
			Assert.True(Until(h, () => { bool up = Road.checkPointTimer > last + 1; last = Road.checkPointTimer; return up; }, 26));
			Assert.InRange(last, 18.8f, 19f);
		}
	}

	// A checkpoint run ends in a crash when its time is up; left for the garage during its intro, it
	// ends there: no countdown, timer or "Time is up!".
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CheckpointRunEndsInATimeoutCrashOrWithTheRide(bool leave)
	{
		using (Harness h = Ride(16))
		{
			Assert.True(Until(h, () => Road.checkPointStartBool, 60));
			if (leave)
			{
				// Two Escape presses during the intro return to the garage; 40 s then pass with no
				// countdown, timer or timeout message.
				h.Run("key Escape", "key Escape");
				Assert.True(Root.ins.game.inGarage);
				Assert.False(Until(h, () => Shows("count3") || Bike.checkPointTimer.text != "" || Shown() == Root.ins.timeTrailOneDieText, 40));
				Assert.Equal("", Shown());
				return;
			}
			// Off the road no checkpoint comes.
			SteerTo(h, -40, 5);
			// Steered 40 units left, the rider crashes within 40 s and the timeout message shows.
			Assert.True(Until(h, () => !Root.ins.character.isMoving, 40));
			Assert.Equal(Root.ins.timeTrailOneDieText, Shown());
		}
	}

	[Fact]
	public void TimeTrialCheckpointsShrinkTheCountdownAndTimeoutCrashes()
	{
		// modeTime=1 unlocks the time trial, so gazing at gear, then time, then bike1Display
		// starts a ride in that mode.
		using (Harness h = new Harness("Main", false, "FirstTime=1", "modeTime=1"))
		{
			h.Run("seed 1");
			foreach (string target in new[] { "gear", "time", "bike1Display" })
				h.Gaze(target);
			Assert.Equal(GameManager.gameMode.timeTrail, Root.ins.game.mode);
			Assert.True(Until(h, () => Shows("checkPointMode2"), 10));
			// The countdown shows 50, then runs on from the shrunk 48.5.
			Assert.True(Until(h, () => Road.checkPointTimerMode2 < 50, 10, "0.0167"));
			Assert.Equal(48.5f, Road.checkPointTimerMode2);
			Assert.Equal("50", Bike.checkPointTimer.text);
			h.Run("wait 0.1");
			Assert.Equal("48.4", Bike.checkPointTimer.text);
			Assert.Equal(4, Root.ins.game.trafficDensity);
			Assert.True(Until(h, () => Road.checkPointTimerMode2 < 48.5f, 48));
			Assert.Equal(47f, Road.checkPointTimerMode2);
			// Off the road the countdown from 47 runs out and the rider crashes with the timeout
			// message, in a ride with traffic density 4.
			SteerTo(h, -40, 5);
			Assert.True(Until(h, () => !Root.ins.character.isMoving, 50));
			Assert.Equal(Root.ins.timeTrailOneDieText, Shown());
		}
	}

	[Fact]
	public void RailwayCrossingAfterTheTutorialKeepsLaneThreeClearAndLowersTheBarriers()
	{
		// The prefs lack FirstTime, and the leans left, right and back to the centre come before
		// firstTime is checked to be false.
		using (Harness h = new Harness("Main", false, "Unrelated=1"))
		{
			h.Run("seed 1", "look bike1Display", "wait 2.5");
			SteerTo(h, -5, 3);
			SteerTo(h, 1.5f, 3);
			SteerTo(h, 0, 2);
			Assert.False(Root.ins.game.firstTime);
			Assert.True(Until(h, () => Shows("desert_RailWayObject(Clone)"), 10, "0.0167"));
			string part = PartOf("desert_RailWayObject(Clone)");
			Assert.Contains(part, new[] { "p1 (0)", "p1 (1)", "p1 (2)" });
			// Every car within 200 units ahead of the railway part's start must keep out of lane
			// 3, and at least one car must be there for the check to count.
			float start = h.Find(part).transform.position.z;
			int others = 0;
			Transform cars = h.Find("vehicles").transform;
			for (int i = 0; i < cars.childCount; i++)
			{
				TrafficVehicle car = cars.GetChild(i).GetComponent<TrafficVehicle>();
				if (car != null && car.transform.position.z > start && car.transform.position.z < start + 200)
				{
					Assert.NotEqual(3, car.lane);
					others++;
				}
			}
			Assert.True(others > 0);
			railWayTrack rail = Active("desert_RailWayObject(Clone)").GetComponent<railWayTrack>();
			// The back trigger switches on within 10 s of being off, and the barriers clip is then
			// playing.
			Assert.False(rail.backTrigger.activeSelf);
			Assert.True(Until(h, () => rail.backTrigger.activeSelf, 10));
			Assert.True(rail.railBarricates.IsPlaying("barriers"));
		}
	}

	[Fact]
	public void RampDropsTheBikeAndTheGroundCatchesItWithAShake()
	{
		using (Harness h = Ride(1))
		{
			Rigidbody body = Bike.GetComponent<Rigidbody>();
			// Steps of one 60 Hz frame catch the body turning dynamic with gravity, its drop below
			// rest height, and its return to kinematic at initPos within a second.
			Assert.True(Until(h, () => !body.isKinematic, 5, "0.0167"));
			Assert.True(body.useGravity);
			float shake = Root.ins.chartcterHead.shake_intensity;
			h.Run("wait 0.05");
			Assert.True(Bike.transform.localPosition.y < 0);
			Assert.True(Until(h, () => body.isKinematic, 1, "0.0167"));
			Assert.False(body.useGravity);
			Assert.Equal(Bike.initPos, Bike.transform.localPosition);
			// Landing sets head shake to 0.15, and 0.12 s later it is back at the value recorded
			// before.
			Assert.Equal(0.15f, Root.ins.chartcterHead.shake_intensity);
			h.Run("wait 0.12");
			Assert.Equal(shake, Root.ins.chartcterHead.shake_intensity);
		}
	}

	[Fact]
	public void RoadsideCameraFlashes()
	{
		using (Harness h = Ride(1))
		{
			tk2dSprite flash = Root.ins.character.flashLight;
			// The flash sprite starts clear, lights up white within 10 s while show lists its
			// flash sprite, and is clear again 0.5 s later.
			Assert.Equal(0, flash.color.a);
			Assert.True(Until(h, () => flash.color.a > 0, 10, "0.0167"));
			Assert.Equal(1, flash.color.r * flash.color.g * flash.color.b);
			Assert.Contains("sprite flashLight: flash", h.Run("show"));
			h.Run("wait 0.5");
			Assert.Equal(0, flash.color.a);
		}
	}
}
