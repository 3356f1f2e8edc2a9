/*
 * Three checks: a save in frenzy mode writes only the frenzy progress, firing the laser reports
 * its heat, and a saved control preset picks the gamepad buttons at boot.
 */
using UnityEngine;
using Xunit;

/// <summary>Mends of slips that gave wrong results (the boss screen's resume is in EnemyTests).</summary>
public class SlipTests : StageTest
{
	[Fact]
	public void FrenzyProgressKeepsItsOwnMaximum()
	{
		Boot(prefs => { PlayerPrefs.SetInt("SaveLvl", 10); PlayerPrefs.SetInt("FrenzyLvl", 1); });
		GameControl.frenzyMode = true;
		LoadStage();
		SaveStageNumber.instance.Save();
		// Saving stage 1 in frenzy mode keeps FrenzyLvl at 1 and leaves SaveLvl 10 untouched.
		Assert.Equal(1, PlayerPrefs.GetInt("FrenzyLvl"));
		Assert.Equal(10, PlayerPrefs.GetInt("SaveLvl"));
	}

	[Fact]
	public void TheLaserAddsLaserHeat()
	{
		LoadStage();
		gun.currentWeapon = Zap.Weapon.laser;
		Press(1, KeyCode.Z);
		// After one frame of laser fire, the heat bar must show the gun's laserHeat.
		Assert.Equal(gun.laserHeat, UIBar.heat.CurrentValue);
	}

	[Fact]
	public void TheSavedControlPresetPicksTheGamepadButtonsAtStart()
	{
		Boot(prefs => PlayerPrefs.SetInt("ControlPreset", 1));
		Assert.Equal(1, ReadControls.controlType);
		// Preset 1 puts the right trigger first on fire and maps "fire" to "rt".
		Assert.Equal(new InControl.DeviceBindingSource(InControl.InputControlType.RightTrigger), ReadControls.instance.characterActions.X.Bindings[0]);
		Assert.Equal("rt", ReadControls.actions["fire"]);
	}
}
