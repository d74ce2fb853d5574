/*
 * Menu tests drive gaze through the Harness. Holding a look on a brightness button for 2.5 s moves
 * the status by 10, sets the overlay alpha and writes the pref, and a second Harness built from
 * the saved lines reads it back. Holding a look on a play button stores the VR mode and loads
 * Main.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static float Overlay(Harness h)
	{
		// In the asserts below, alpha is (100 - brightness) / 100: 90 gives 0.1, 10 gives 0.9 and
		// 100 gives 0.
		return h.Find("brightnessOverlay").GetComponent<tk2dSprite>().color.a;
	}

	[Fact]
	public void LookingAtBrightnessDownDimsAndSaves()
	{
		string[] saved;
		using (Harness h = new Harness())
		{
			Assert.Contains("text brightnessStatus: 100", h.Run("wait 0.1", "show"));
			Assert.Contains("text brightnessStatus: 90", h.Run("look brightnessDown", "wait 2.5", "show"));
			Assert.Equal(0.1f, Overlay(h), 3);
			Assert.Equal("90", h.Pref("Pref_ScreenBrightness"));
			// Copied now, because Dispose deletes the prefs file.
			saved = File.ReadAllLines(h.prefs);
		}
		// A new start reads the saved value.
		using (Harness h = new Harness("Menu", false, saved))
		{
			Assert.Contains("text brightnessStatus: 90", h.Run("wait 0.1", "show"));
			Assert.Equal(0.1f, Overlay(h), 3);
		}
	}

	// Looks away between presses, so that each look is a new gaze.
	static string Press(Harness h, string button)
	{
		return h.Run("look brightnessStatus", "wait 0.5", "look " + button, "wait 2.5", "show");
	}

	[Fact]
	public void BrightnessStaysBetweenTenAndHundred()
	{
		using (Harness h = new Harness("Menu", false, "Pref_ScreenBrightness=20"))
		{
			Press(h, "brightnessDown");
			// The first press takes 20 to 10, and this second press must leave it at 10.
			Assert.Contains("text brightnessStatus: 10", Press(h, "brightnessDown"));
			Assert.Equal(0.9f, Overlay(h), 3);
			Assert.Equal("10", h.Pref("Pref_ScreenBrightness"));
			// Ten steps up from 10 stop at 100.
			for (int i = 0; i < 9; i++)
				Press(h, "brightnessUp");
			Assert.Contains("text brightnessStatus: 100", Press(h, "brightnessUp"));
			Assert.Equal(0f, Overlay(h), 3);
			Assert.Equal("100", h.Pref("Pref_ScreenBrightness"));
		}
	}

	[Theory]
	[InlineData("playVR", "1")]
	[InlineData("playNormal", "0")]
	public void PlaySavesTheModeAndLoadsMain(string button, string vrMode)
	{
		using (Harness h = new Harness())
		{
			h.Run("look " + button, "wait 3");
			Assert.Equal(vrMode, h.Pref("Pref_VRmode"));
			Assert.Equal("Main", Engine.sceneName);
		}
	}
}
