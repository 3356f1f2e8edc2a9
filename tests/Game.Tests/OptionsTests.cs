/*
 * Drives the options menu and the rebinding menu with arrow keys and checks the effects in
 * statics, the audio mixer, screen mode and input bindings. Restart puts back only the statics the
 * options change and boots on the same prefs folder, so anything still in force afterwards came
 * from saved PlayerPrefs. Select walks the cursor with Up or Down, one press at a time, and gives
 * up after 20 presses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The options menu and the rebinding menu, driven by keys, and what a restart keeps.</summary>
public class OptionsTests : GameTest
{
	const KeyCode Up = KeyCode.UpArrow, Down = KeyCode.DownArrow, Left = KeyCode.LeftArrow, Right = KeyCode.RightArrow, Ok = KeyCode.X;
	// Items of the rebinding menu.
	const int LeftItem = 0, JumpItem = 4, FireItem = 6, RestoreItem = 12, CancelItem = 13, SaveItem = 14;

	[Fact]
	public void OptionsChangeWithLeftAndRightTakeEffectAndAreKeptAfterARestart()
	{
		Boot();
		OpenOptions();
		// Sound, music, dialogue, no flicker, screen shake, screen mode, ammo pickup, aim mode, difficulty, control preset.
		KeyCode[] keys = { Left, Left, Left, Right, Left, Right, Right, Right, Right, Right };
		for (int i = 0; i < keys.Length; i++) {
			Select(i);
			Press(1, keys[i]);
			Engine.Step(12);
		}
		string[] shown = Items();
		// The sound level shows as 9 and is stored in PlayerPrefs as 90, ten times the shown
		// value.
		Assert.Equal("Sound: 9", shown[0]);
		Assert.Equal("Screen Mode: Full Screen", shown[5]);
		Assert.Equal("Control Preset: B", shown[9]);
		AssertInForce();
		Select(11);
		Press(1, Ok);
		Select(2);
		Press(1, Ok);
		// Item 11, then item 2 of what it opens, must end with Application.isQuitting set.
		Assert.True(Application.isQuitting);

		Restart();
		AssertInForce();
		OpenOptions();
		// After the restart the menu must show the same lines as before it.
		Assert.Equal(shown, Items());
	}

	[Fact]
	public void ControlsListEveryActionAndABoundKeyIsSavedAndReadAfterARestart()
	{
		Boot();
		OpenControls();
		Assert.Equal(new[] {
			"Left: DPadLeft/LeftStickLeft/A/Left Arrow", "Right: DPadRight/LeftStickRight/D/Right Arrow",
			"Up: DPadUp/LeftStickUp/W/Up Arrow", "Down: DPadDown/LeftStickDown/S/Down Arrow",
			"Jump/Confirm: Action1/X", "Cancel/Skip: Action2/V", "Fire: Action3/Z", "Swap Weapon: Action4/LeftBumper/C",
			"Aim: RightTrigger/Left Alt", "Alt Aim: LeftTrigger", "Dash: RightBumper/Left Shift", "Pause/Start: Command/Return",
			"Restore Defaults", "Cancel Changes", "Save and Return to Title" }, Items());
		Select(JumpItem);
		Press(1, Ok);
		// Confirming on an action starts listening; the next key is added to the end of that
		// action's bindings.
		Assert.Equal("Jump/Confirm: CHOOSE A BUTTON...", Selected());
		Press(1, KeyCode.J);
		Assert.Equal("Jump/Confirm: Action1/X/J", Selected());
		Leave(SaveItem);

		Restart();
		// Without a save the title opens on New Game, so J acting as confirm must lead to mode
		// select.
		Press(1, KeyCode.J);
		WaitForScene("mode select");
	}

	[Fact]
	public void ANewKeyPushesOutTheOldestAndLeavesItsOtherActionAndRestoreDefaultsUndoesIt()
	{
		Boot();
		OpenControls();
		Rebind(LeftItem, KeyCode.Z);
		// Z pushes Left's oldest binding, DPadLeft, off the front, and Fire loses Z.
		Assert.Equal("Left: LeftStickLeft/A/Left Arrow/Z", Items()[LeftItem]);
		Assert.Equal("Fire: Action3", Items()[FireItem]);
		Select(RestoreItem);
		Press(1, Ok);
		// Restore Defaults brings back both default lists.
		Assert.Equal("Left: DPadLeft/LeftStickLeft/A/Left Arrow", Items()[LeftItem]);
		Assert.Equal("Fire: Action3/Z", Items()[FireItem]);
	}

	[Fact]
	public void EscapeOrTheActionsOwnKeyEndsListeningWithoutAChange()
	{
		Boot();
		OpenControls();
		Rebind(JumpItem, KeyCode.Escape);
		// Escape, or the action's own X, ends listening with no change, and Down then moves the
		// cursor again.
		Assert.Equal("Jump/Confirm: Action1/X", Selected());
		Rebind(JumpItem, Ok);
		Assert.Equal("Jump/Confirm: Action1/X", Selected());
		Press(1, Down);
		Assert.Equal("Cancel/Skip: Action2/V", Selected());
	}

	[Fact]
	public void CancelChangesPutsBackTheSavedBindingsOrWithNoneSavedTheDefaults()
	{
		Boot();
		OpenControls();
		Rebind(JumpItem, KeyCode.J);
		Leave(CancelItem);
		// Cancelling with nothing saved gives the default Jump bindings.
		Assert.Equal("Action1/X", Jump());

		OpenControls();
		Rebind(JumpItem, KeyCode.J);
		Leave(SaveItem);
		OpenControls();
		Rebind(JumpItem, KeyCode.K);
		Leave(CancelItem);
		// Cancelling after a save brings back the saved J and drops the unsaved K.
		Assert.Equal("Action1/X/J", Jump());
	}

	/// <summary>Every option as changed by the first test, in the game's statics, the mixer and the bindings.</summary>
	static void AssertInForce()
	{
		UnityEngine.Audio.AudioMixer mixer = SoundVolume.instance.masterMixer;
		mixer.GetFloat("SoundVol", out float sound);
		mixer.GetFloat("MusicVol", out float music);
		mixer.GetFloat("DialogueVol", out float dialogue);
		// Values are rounded to hundredths, so float noise does not break the comparison.
		Assert.Equal(new[] { -11.94f, -10.48f, -2.92f }, new[] { sound, music, dialogue }.Select(v => Mathf.Round(v * 100) / 100));
		Assert.Equal(90, PlayerPrefs.GetInt("SoundVol"));
		Assert.True(Options.noFlicker);
		Assert.Equal(1, Options.screenShakeLevel);
		Assert.True(Screen.fullScreen);
		Assert.True(PickupWeapon.retroWeaponSwap);
		Assert.True(GameControl.altAimMode);
		Assert.Equal(3, Difficulty.difficultyLevel);
		Assert.Equal(1, ReadControls.controlType);
		// Control preset 1 makes the fire action bind the right trigger and Z.
		Assert.Equal("RightTrigger/Z", string.Join("/", ReadControls.instance.characterActions.X.Bindings.Select(b => b.Name)));
	}

	/// <summary>A new start on the same prefs: the statics as a new process has them, then the boot.</summary>
	void Restart()
	{
		// Only these statics are reset; the prefs folder is kept, so Boot must read them back from
		// it.
		Options.noFlicker = false;
		Options.screenShakeLevel = 2;
		PickupWeapon.retroWeaponSwap = GameControl.altAimMode = false;
		Difficulty.difficultyLevel = 2;
		ReadControls.controlType = 0;
		Boot();
	}

	/// <summary>From the title without a save: Options.</summary>
	static void OpenOptions()
	{
		// Without a save, item 1 of the title is Options.
		Select(1);
		Press(1, Ok);
	}

	static void OpenControls()
	{
		OpenOptions();
		// Item 10 follows the ten settings and opens the rebinding scene.
		Select(10);
		Press(1, Ok);
		WaitForScene("controls");
	}

	static void Rebind(int item, KeyCode key)
	{
		Select(item);
		Press(1, Ok);
		Press(1, key);
	}

	/// <summary>Picks cancel or save in the rebinding menu and waits for the title.</summary>
	static void Leave(int item)
	{
		Select(item);
		Press(1, Ok);
		WaitForScene("menu");
	}

	static string Jump()
	{
		return string.Join("/", ReadControls.instance.characterActions.A.Bindings.Select(b => b.Name));
	}

	static TextMenu Menu()
	{
		return Object.FindObjectsOfType<TextMenu>().Single();
	}

	static string[] Items()
	{
		return Menu().items.Select(i => i.transform.GetComponent<TextBlitter>().shownText).ToArray();
	}

	static string Selected()
	{
		return Items()[Menu().currentSelection];
	}

	/// <summary>Moves the cursor with the arrow keys to the item.</summary>
	static void Select(int item)
	{
		// The loop stops after 20 presses, so an item the cursor cannot reach ends the loop and
		// leaves the caller's checks to fail.
		for (int n = 0; n < 20 && Menu().currentSelection != item; n++)
			Press(1, Menu().currentSelection < item ? Down : Up);
	}
}
