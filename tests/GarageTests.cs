/*
 * Checks the garage in the Main scene: starting a ride from bike 1, the buy prompt for a locked
 * bike and the side collider that closes it, buying bike 2, the mode menu, the snow setting and
 * quitting with Escape. Each test builds its own Harness, some with prefs such as FirstTime=1 or
 * modeTime=1, and drives it by gazing at named objects.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
	// Looks at the sign first (nothing gaze-able), so that each look is a new gaze, then holds
	static garageBike Garage(Harness h)
	{
		return h.Find("garage").GetComponent<garageBike>();
	}

	[Fact]
	public void GazingAtBikeOneStartsARide()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			h.Run("wait 0.1");
			Assert.True(Root.ins.game.inGarage);
			h.Gaze("bike1Display");
			Assert.False(Root.ins.game.inGarage);
			Assert.False(h.Find("garage").activeSelf);
		}
	}

	[Fact]
	public void ALockedBikeShowsTheBuyPromptAndTheSideColliderHidesIt()
	{
		using (Harness h = new Harness("Main"))
		{
			garageBike gb = Garage(h);
			// Straight from bike 1 to bike 2: bike 1's gaze ends and the selection is bike 2's.
			h.Run("look bike1Display", "wait 1");
			// Two and a half seconds on the locked bike 2 show the buy prompt, dim the showroom
			// and keep the rider in the garage.
			Assert.Contains("text buyNowCall: Buy this bike?", h.Run("look bike2Display", "wait 2.5", "show"));
			Assert.True(gb.buyNowCall.activeSelf);
			Assert.True(gb.buyNow.color.a > 0);
			Assert.Equal(gb.colorDull, gb.showRoom.color);
			Assert.True(Root.ins.game.inGarage);

			// The side collider is gaze-able once the modes are shown and timeTrailBuy darkened
			// the backdrop.
			h.Gaze("gear");
			h.Gaze("timeTrailBuy", "0.5");
			Assert.True(h.Find("blackOutLeft").GetComponent<tk2dSprite>().color.a > 0);
			// Gazing at the side collider hides the prompt, restores the showroom colour and
			// clears the left blackout.
			h.Gaze("sideCollider", "1");
			Assert.False(gb.buyNowCall.activeSelf);
			Assert.Equal(gb.showroomColor, gb.showRoom.color);
			Assert.Equal(0f, h.Find("blackOutLeft").GetComponent<tk2dSprite>().color.a);
		}
	}

	[Fact]
	public void BuyBlueIsRefusedUnlessPaid()
	{
		using (Harness h = new Harness("Main"))
		{
			h.Gaze("bike2Display");
			h.Gaze("buyBlue");
			// Without payment buyBlue writes no bike2 pref, leaves bike2 locked and shows no
			// message.
			Assert.Null(h.Pref("bike2"));
			Assert.False(Root.ins.Prefs.bike2);
			Assert.Equal(0f, Root.ins.Prefs.message.color.a);

			// The paid flag is reset in finally so that a failing gaze cannot leave it set for
			// later tests.
			OnePF.OpenIAB.SetPaidForTest(true);
			try
			{
				h.Gaze("buyBlue");
			}
			finally
			{
				OnePF.OpenIAB.SetPaidForTest(false);
			}
			Assert.Equal("1", h.Pref("bike2"));
			Assert.True(Root.ins.Prefs.bike2);
			Assert.True(Root.ins.Prefs.message.color.a > 0);
		}
	}

	[Fact]
	public void GearShowsTheModesAndTimeTrailIsBehindItsBuyPrompt()
	{
		using (Harness h = new Harness("Main"))
		{
			Assert.False(h.Find("double").activeInHierarchy);
			h.Gaze("gear");
			Assert.True(h.Find("double").activeInHierarchy);
			Assert.True(h.Find("timeTrailBuy").activeInHierarchy);
			h.Gaze("double");
			Assert.Equal(GameManager.gameMode.doubleSide, Root.ins.game.mode);
			h.Gaze("single");
			Assert.Equal(GameManager.gameMode.singleSide, Root.ins.game.mode);
			// Looking at time meets timeTrailBuy: the backdrop darkens and the mode stays.
			h.Gaze("time");
			// The side collider's layer must then be 8.
			Assert.Equal(8, h.Find("sideCollider").layer);
			Assert.Equal(GameManager.gameMode.singleSide, Root.ins.game.mode);
		}
	}

	[Fact]
	public void UnlockedTimeTrailIsPickedDirectly()
	{
		using (Harness h = new Harness("Main", false, "modeTime=1"))
		{
			h.Gaze("gear");
			// With modeTime=1 the buy prompt is hidden and time picks the time-trial mode.
			Assert.False(h.Find("timeTrailBuy").activeInHierarchy);
			h.Gaze("time");
			Assert.Equal(GameManager.gameMode.timeTrail, Root.ins.game.mode);
		}
	}

	[Fact]
	public void SnowGivesTheNextRideSnow()
	{
		using (Harness h = new Harness("Main", false, "FirstTime=1"))
		{
			Assert.False(h.Find("snow").activeInHierarchy);
			// envButton shows the desert and snow choices; once snow is picked, the next ride sets
			// snow fog and shows each road part's snow scenery instead of the desert.
			h.Gaze("envButton");
			Assert.True(h.Find("desert").activeInHierarchy);
			h.Gaze("snow");
			Assert.Equal(GameManager.Env.Snow, Root.ins.game.env);
			h.Gaze("bike1Display");
			RoadManager road = Root.ins.game.road;
			// The two fog colours must differ, or the fog check would pass for either setting.
			Assert.NotEqual(road.desertFog, road.snowFog);
			Assert.Equal(road.snowFog, RenderSettings.fogColor);
			foreach (RoadPart part in road.parts)
			{
				Assert.True(part.snowEnv.activeSelf);
				Assert.False(part.desertEnv.activeSelf);
			}
		}
	}

	[Fact]
	public void EscapeTwiceInTheGarageQuits()
	{
		using (Harness h = new Harness("Main"))
		{
			Buttons buttons = h.Find("root").GetComponent<Buttons>();
			// The first Escape shows the exit prompt without quitting.
			h.Run("wait 0.1", "key Escape", "wait 0.5");
			Assert.True(buttons.exitImageObj.activeSelf);
			Assert.True(buttons.exitImage.color.a > 0);
			Assert.False(Engine.hasQuit);
			// After the 3 s window a press only shows the prompt again.
			h.Run("wait 3", "key Escape", "wait 1");
			Assert.False(Engine.hasQuit);
			// A press 1 s after the prompt reappears falls inside the window and quits.
			h.Run("key Escape");
			Assert.True(Engine.hasQuit);
		}
	}
}
