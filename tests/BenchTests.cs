/*
 * Drives the Main scene through a Harness, by gazing at named objects and running scripted
 * commands such as wait, look, seed and show, and checks the garage bench props and the parts of a
 * ride by reading their components. Each test opens its own Harness in a using block, so Dispose
 * runs even when an assertion fails. Part finds a named object and its component, and Receiver is
 * a MonoBehaviour that logs the StartEvent and StopEvent messages it gets. Rides begin with a seed
 * and a 2.5 s look at bike1Display, after which each wait advances the ride.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 25 to 32: the bench of parts behind the rider in the garage, and the parts of a ride.
public class BenchTests
{
	/// <summary>
	/// Looks the object up by name through the harness, then takes its component of type T.
	/// </summary>
	static T Part<T>(Harness h, string name) where T : Component
	{
		return h.Find(name).GetComponent<T>();
	}

	[Fact]
	public void AudioButtonsAndRandomPlayers()
	{
		using (Harness h = new Harness("Main"))
		{
			// Each gaze returns the show listing, whose audio lines read as player then clip;
			// stopMusic must drop the bgMusicPlayer line.
			Assert.Contains("audio sfxPlayer: notifAlert", h.Gaze("playSfx"));
			Assert.Contains("audio bgMusicPlayer: bgMusic", h.Gaze("changeMusic"));
			Assert.DoesNotContain("bgMusicPlayer", h.Gaze("stopMusic"));
			h.Gaze("changeMusic");
			h.Gaze("playSfx");
			// Both players are started first so that stopAllSounds is checked on music and effects
			// together.
			string all = h.Gaze("stopAllSounds");
			Assert.DoesNotContain("bgMusicPlayer", all);
			Assert.DoesNotContain("sfxPlayer", all);

			// One-second clips with two-second gaps.
			foreach (string player in new[] { "ambience", "music" })
			{
				// Samples the player forty times at 0.25 s, ten seconds in all, recording an empty
				// string when no line names it.
				var heard = new List<string>();
				for (int i = 0; i < 40; i++)
				{
					string line = h.Run("wait 0.25", "show").Split('\n').FirstOrDefault(l => l.StartsWith("audio " + player + ":"));
					heard.Add(line == null ? "" : line.Trim());
				}
				// With 1 s clips and 2 s gaps a player is silent about two thirds of the time,
				// near 27 of 40 samples, so 20 to 32 leaves room for timing; two distinct lines
				// show that more than one clip was picked.
				Assert.InRange(heard.Count(l => l == ""), 20, 32);
				Assert.True(heard.Where(l => l != "").Distinct().Count() >= 2);
			}
		}
	}

	[Fact]
	public void RidingIntoACellShowsItAndItsNeighbours()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			// cells holds row 0 column 0, row 0 column 1, row 1 column 0 and row 1 column 1 of the
			// culling matrix, in that order.
			CullingManager culling = Part<CullingManager>(h, "culling");
			CullingPart[] cells = { culling.partsMatrix.rows[0].columns[0].part, culling.partsMatrix.rows[0].columns[1].part,
				culling.partsMatrix.rows[1].columns[0].part, culling.partsMatrix.rows[1].columns[1].part };
			// The shown pattern fits the rider in row 0 column 0 with its side neighbours; the
			// diagonal cell is hidden, its meshes disabled and its objects deactivated.
			h.Run("seed 1", "look bike1Display", "wait 2.5", "wait 0.5");
			Assert.Equal(new[] { true, true, true, false }, cells.Select(c => c.shown));
			Assert.False(cells[3].meshes[0].enabled);
			Assert.False(cells[3].objectsToDeactive[0].activeSelf);
			h.Run("wait 3");
			// Three seconds on, the shown set is row 0 column 0, row 1 column 0 and row 1 column
			// 1: the cell ridden into and its side neighbours, while row 0 column 1 hides.
			Assert.Equal(new[] { true, false, true, true }, cells.Select(c => c.shown));
			Assert.True(cells[3].meshes[0].enabled);
			Assert.False(cells[1].objectsToDeactive[0].activeSelf);
		}
	}

	[Fact]
	public void PanelButtonsSwitchPanels()
	{
		using (Harness h = new Harness("Main"))
		{
			// After the first 0.1 s panel 1 is the one shown; each panel button then shows its
			// panel, sets the title and hides the other.
			h.Run("wait 0.1");
			Assert.False(h.Find("panel0Elements").activeSelf);
			Assert.True(h.Find("panel1Elements").activeSelf);
			Assert.Contains("text title: Panel 0", h.Gaze("panel0Button"));
			Assert.False(h.Find("panel1Elements").activeSelf);
			Assert.Contains("text title: Panel 1", h.Gaze("panel1Button"));
			Assert.False(h.Find("panel0Elements").activeSelf);
		}
	}

	[Fact]
	public void MoverRoamsThePointsGridUntilStopped()
	{
		using (Harness h = new Harness("Main"))
		{
			// setUpGrid links each point of a 3 by 3 grid, indexed row by row from 0, to every
			// point around it, diagonals included: corner 0 gets 1, 3 and 4, and centre 4 gets the
			// other eight.
			h.Gaze("setUpGrid");
			string Neighbours(int i) => string.Join(" ", Part<PointForMover>(h, "gridPoint" + i).approachablePoints.Select(p => p.index).OrderBy(n => n));
			Assert.Equal("1 3 4", Neighbours(0));
			Assert.Equal("1 4 5", Neighbours(2));
			Assert.Equal("0 1 4 6 7", Neighbours(3));
			Assert.Equal("0 1 2 3 5 6 7 8", Neighbours(4));
			Assert.Equal("4 5 7", Neighbours(8));

			PointBasedMover mover = Part<PointBasedMover>(h, "mover");
			h.Gaze("moveRandomly");
			// Polls every 0.05 s for 2 s and records each change of point; every new point must
			// neighbour the previous one, and at least three moves must happen.
			var visited = new List<PointForMover> { mover.currentPoint };
			for (int i = 0; i < 40; i++)
			{
				h.Run("wait 0.05");
				if (mover.currentPoint != visited.Last())
				{
					Assert.Contains(mover.currentPoint, visited.Last().approachablePoints);
					visited.Add(mover.currentPoint);
				}
			}
			Assert.True(visited.Count >= 4);

			// After stopMoving the mover's position must stay the same through a further second.
			h.Gaze("stopMoving");
			Vector3 stopped = mover.mover.position;
			h.Run("wait 1");
			Assert.Equal(stopped, mover.mover.position);
		}
	}

	[Fact]
	public void RotatorFollowsAcrossTheSeamAndLetsGo()
	{
		using (Harness h = new Harness("Main"))
		{
			rotator rot = Part<rotator>(h, "rotator");
			// Samples the follower's yaw every 0.1 s for 3 s while the camera looks at
			// rotatorTarget.
			h.Run("look rotatorTarget");
			var yaws = new List<float>();
			for (int i = 0; i < 30; i++)
			{
				h.Run("wait 0.1");
				yaws.Add(rot.follower.eulerAngles.y);
			}
			// From 300 to the camera's yaw (about 80.5) the short way, through 0.
			Assert.All(yaws, y => Assert.True(y > 299 || y < 81));
			// Values above 330 and below 30 prove the turn went past 0 rather than down through
			// 180.
			Assert.Contains(yaws, y => y > 330);
			Assert.Contains(yaws, y => y < 30);
			Assert.InRange(yaws.Last(), 79.5f, 81.5f);

			// Looking away ends the follow and starts a cooldown that is over within one second.
			h.Run("look textBikeSelect", "wait 0.1");
			Assert.True(rot.isCoolingDown);
			Assert.False(rot.isFollowing);
			h.Run("wait 1");
			Assert.False(rot.isCoolingDown);
		}
	}

	[Fact]
	public void SignRoachBlinkerAndRandomNumber()
	{
		using (Harness h = new Harness("Main"))
		{
			Transform sign = h.Find("lookAtSign").transform;
			Transform roachSprite = h.Find("roachSprite").transform;
			// After half a second the sign must face the camera: a dot product above 0.99 allows
			// about 8 degrees off.
			h.Run("wait 0.5");
			Vector3 toCamera = (Root.ins.chartcterHead.cameraShake.position - sign.position).normalized;
			Assert.True(Vector3.Dot(sign.forward, toCamera) > 0.99f);
			// blink0 and blink1 swap state over the next second, which shows the blinker
			// alternating.
			Assert.False(h.Find("blink0").activeSelf);
			Assert.True(h.Find("blink1").activeSelf);
			Vector3 roachAt = roachSprite.localPosition;
			float roachAngle = roachSprite.localEulerAngles.z;

			h.Run("wait 1");
			Assert.True(h.Find("blink0").activeSelf);
			Assert.False(h.Find("blink1").activeSelf);
			// The roach sprite must have moved and turned during that second while its animator
			// plays the roach clip.
			Assert.NotEqual(roachAt, roachSprite.localPosition);
			Assert.NotEqual(roachAngle, roachSprite.localEulerAngles.z);
			Assert.Equal("roach", Part<tk2dSpriteAnimator>(h, "roach").clipName);

			// randomNumberTest writes a number from 0 to 99 into the number text mesh and leaves
			// all three blink objects active.
			h.Gaze("randomNumberTest");
			Assert.InRange(int.Parse(Part<tk2dTextMesh>(h, "number").text), 0, 99);
			Assert.True(h.Find("blink0").activeSelf && h.Find("blink1").activeSelf && h.Find("blink2").activeSelf);
		}
	}

	[Fact]
	public void RoadScrollerMovesItsPartsByTheBikesDistance()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			RoadPartManager scroller = Part<RoadPartManager>(h, "roadScroller");
			// roadScrollerStart reorders the parts so that the first part becomes the second.
			RoadPart front = scroller.parts[0];
			h.Gaze("roadScrollerStart");
			Assert.Equal(front, scroller.parts[1]);
			h.Run("look bike1Display", "wait 2.5");
			Transform last = scroller.parts[1].transform, rider = Root.ins.character.transform;
			float partZ = last.position.z, riderZ = rider.position.z;
			h.Run("wait 0.2");
			// The last part moves back by as much as the rider moves forward, so the two changes
			// in z sum to near zero, within 0.6 over 0.2 s.
			Assert.InRange(last.position.z - partZ + rider.position.z - riderZ, -0.6f, 0.6f);
			h.Run("wait 0.5");
			// Half a second later the old front part is first again and the next part stands 30
			// units ahead of it, compared to two decimals.
			Assert.Equal(front, scroller.parts[0]);
			Assert.Equal(30, scroller.parts[1].transform.position.z - front.transform.position.z, 2);
			// Counts clones of v1 under the traffic holder; at least one shows that the scroller
			// spawned traffic.
			int v1 = 0;
			for (int i = 0; i < scroller.trafficHolder.childCount; i++)
				if (scroller.trafficHolder.GetChild(i).name == "v1(Clone)")
					v1++;
			Assert.True(v1 > 0);
		}
	}

	/// <summary>
	/// Records StartEvent and StopEvent by the names of their messages, in the order they arrive.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public List<string> got = new List<string>();
		void StartEvent() { got.Add("start"); }
		void StopEvent() { got.Add("stop"); }
	}

	[Fact]
	public void EventTriggersSendToTheirEventAndTheHelperPicksThem()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			GameObject ev = new GameObject("event");
			Receiver receiver = ev.AddComponent<Receiver>();
			EventHelper helper = ev.AddComponent<EventHelper>();
			// Row i gives trigger i its starts and ends flags: 0 starts, 1 does neither, 2 ends, 3
			// starts.
			bool[,] flags = { { true, false }, { false, false }, { false, true }, { true, false } };
			helper.triggers = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				// Triggers stand 20 units apart along z, at 20, 40, 60 and 80, each with a 10 by
				// 10 by 2 box.
				GameObject t = Build.Obj("eventTrigger" + i, ev.transform, new Vector3(0, 0, 20 + 20 * i));
				Build.Box(t, new Vector3(10, 10, 2), true);
				EventTrigger trigger = t.AddComponent<EventTrigger>();
				trigger.starts = flags[i, 0];
				trigger.ends = flags[i, 1];
				helper.triggers[i] = t.transform;
			}
			h.Run("wait 0.1");
			// All triggers begin inactive; triggersNeeded activates only the listed indices, here
			// 0, 1 and 2.
			Assert.DoesNotContain(helper.triggers, t => t.gameObject.activeSelf);
			helper.triggersNeeded(new[] { 0, 1, 2 });
			Assert.Equal(new[] { true, true, true, false }, helper.triggers.Select(t => t.gameObject.activeSelf));

			// Riding 6.5 s past the triggers must deliver two starts and then two stops to the
			// receiver on the event object.
			h.Run("seed 1", "look bike1Display", "wait 2.5", "wait 4");
			Assert.Equal(new[] { "start", "start", "stop", "stop" }, receiver.got);
		}
	}
}
