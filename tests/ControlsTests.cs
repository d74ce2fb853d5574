/*
 * Checks the Cardboard view buttons, gamepad braking and steering, the gamepad mapper and mouse
 * head control in the Main scene, each test in its own Harness. Inputs are scripted as commands,
 * such as key presses, a stick value, held keys and mouse positions, with waits advancing time
 * between them.
 */
using UnityEngine;
using Xunit;

// Jobs 8, 11 (gamepad), 22 and 23: the VR toggles, the gamepad, its mapper and the mouse.
public class ControlsTests
{
	[Fact]
	public void VrAndDistortionButtonsToggle()
	{
		using (Harness h = new Harness("Main"))
		{
			// Each gaze at vrButton flips VR mode from off, and distortionButton flips correction
			// to None and back to Unity.
			Assert.False(Root.ins.CB.VRModeEnabled);
			h.Gaze("vrButton");
			Assert.True(Root.ins.CB.VRModeEnabled);
			h.Gaze("vrButton");
			Assert.False(Root.ins.CB.VRModeEnabled);
			h.Gaze("distortionButton");
			Assert.Equal(Cardboard.DistortionCorrectionMethod.None, Root.ins.CB.DistortionCorrection);
			h.Gaze("distortionButton");
			Assert.Equal(Cardboard.DistortionCorrectionMethod.Unity, Root.ins.CB.DistortionCorrection);
		}
	}

	// The A button brakes once the bike passes 100 km/h (about 47 s of riding); the stick steers.
	[Fact]
	public void GamepadBrakesAndSteers()
	{
		using (Harness h = new Harness("Main", true, "FirstTime=1"))
		{
			// Seed 1 and a centred stick make the 47 s ride repeatable, after which the speed is
			// at least 100.
			h.Run("seed 1", "look bike1Display", "wait 2.5", "stick 0", "wait 47");
			Bike bike = Root.ins.Bike;
			Assert.True(bike.bikeSpeed >= 100);
			// One A press drops the speed to exactly 80 and sets the brake state.
			h.Run("key Joystick1Button0");
			Assert.Equal(80, bike.bikeSpeed);
			Assert.Equal(Bike.bikeStates.brake, bike.bikeState);

			Vector3 before = bike.transform.position;
			// Full right stick for 0.2 s must move the bike over 0.1 to the right, turn its yaw
			// into 10 to 90 degrees and start the right-turn hand clip.
			h.Run("stick 1", "wait 0.2");
			Assert.True(bike.transform.position.x > before.x + 0.1f);
			Assert.InRange(bike.transform.eulerAngles.y, 10f, 90f);
			Assert.True(Root.ins.game.handAnim.IsPlaying("bike_right_turn_start"));
		}
	}

	[Fact]
	public void MapperMapsTheHighlightedSlotAndCycles()
	{
		using (Harness h = new Harness("Main"))
		{
			gamepadMapper mapper = h.Find("gamepadMapper").GetComponent<gamepadMapper>();
			h.Gaze("gamepadButton");
			Assert.True(mapper.elements.activeSelf);
			Assert.Equal("Configuring gamepad...", mapper.btnMesh.text);

			// The first button pressed fills slot 0 and turns the highlight green with the success
			// message.
			h.Run("key Joystick1Button3");
			Assert.Equal(KeyCode.Joystick1Button3, mapper.gamepadBridge.buttonsKeyCodes[0]);
			Assert.Equal(Color.green, mapper.highlighter.color);
			Assert.Equal("Successfully mapped!", mapper.msgMesh.text);

			// The one slot comes round again and takes the next button.
			h.Run("wait 2.1");
			Assert.Equal(Color.red, mapper.highlighter.color);
			Assert.Equal(0, mapper.keyToConfigure);
			h.Run("key Joystick1Button5");
			Assert.Equal(KeyCode.Joystick1Button5, mapper.gamepadBridge.buttonsKeyCodes[0]);

			h.Gaze("gamepadButton");
			Assert.False(mapper.elements.activeSelf);
			Assert.Equal("Configure gamepad", mapper.btnMesh.text);
		}
	}

	[Fact]
	public void MouseTurnsAndRollsTheHeadAndSpaceClicks()
	{
		using (Harness h = new Harness("Main"))
		{
			Transform stored = Root.ins.chartcterHead.stored;
			// With LeftControl held, a 50 pixel move turns the stored head's yaw by 2 to 20
			// degrees without roll; with LeftAlt held, the mouse rolls it instead.
			h.Run("hold LeftControl", "mouse 0 0", "wait 0.1", "mouse 50 0", "wait 0.5", "release LeftControl", "wait 0.1");
			Assert.InRange(stored.localEulerAngles.y, 2f, 20f);
			Assert.InRange(stored.localEulerAngles.z, 0f, 0.01f);

			h.Run("hold LeftAlt", "mouse 100 0", "wait 0.5", "release LeftAlt");
			Assert.InRange(stored.localEulerAngles.z, 2f, 20f);

			int clicks = 0;
			System.Action click = () => clicks++;
			// btn_a is a static event, so the handler is removed again to keep this counter out of
			// later tests.
			controller.btn_a += click;
			h.Run("key Space");
			controller.btn_a -= click;
			Assert.Equal(1, clicks);
		}
	}
}
