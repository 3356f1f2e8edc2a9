/*
 * Connects an options TextMenu to the game settings, with item indexes set in the inspector. Awake
 * copies the stored values into each item's current option, and each setter applies a value at
 * runtime and writes it to PlayerPrefs. Volumes go through SoundVolume and screen mode goes
 * through FullScreenWindow.
 */
using UnityEngine;
using InControl;

public class OptionsMenu : MonoBehaviour {
    TextMenu menu;
	public int soundVolItemNo;
	public int musicVolItemNo;
	public int dialogueVolItemNo;
	public int noFlickerItemNo;
	public int screenShakeItemNo;
	public int screenModeItemNo;
    public int ammoPickupItemNo;
    public int aimModeItemNo;
    public int controlsItemNo;
    public int difficultyItemNo;
    public int controlPresetNo;
    public StaticText buttonGuide;
    [TextArea]
    public string controlPresetText;

	void Awake () {
		menu = GetComponent<TextMenu>();
		RetreiveSettings();
	}

	void Start () {
	}

    public void SetSoundVol(int vol) {
        SoundVolume.SetSoundVol(vol);
    }

    public void SetMusicVol(int vol) {
        SoundVolume.SetMusicVol(vol);
    }

    public void SetDialogueVol(int vol) {
        SoundVolume.SetDialogueVol(vol);
    }

	public void SetDifficulty(int difficulty){
		Difficulty.difficultyLevel = difficulty;
		PlayerPrefs.SetInt("Difficulty", difficulty);
	}

	public void SetNoFlicker(int noFlicker){
		// Toggles store 1 for on and 0 for off, which matches the menu's option index.
		Options.noFlicker = noFlicker == 1;
		PlayerPrefs.SetInt("NoFlicker", noFlicker);
	}

	public void SetScreenShake(int screenShake){
		Options.screenShakeLevel = screenShake;
		PlayerPrefs.SetInt("ScreenShake", screenShake);
		Debug.Log("Screen Shake Set to " + Options.screenShakeLevel);
	}

    public void SetAmmoMode(int ammoMode) {
        PickupWeapon.retroWeaponSwap = ammoMode == 1;
        PlayerPrefs.SetInt("PickupMode", ammoMode);
    }

    public void SetAimMode(int aimMode) {
        GameControl.altAimMode = aimMode == 1;
        PlayerPrefs.SetInt("AltAimMode", aimMode);
    }

	public void SetScreenMode(bool full){
		FullScreenWindow.instance.SetScreenMode(full);
	}

    public void SetControlPreset(int type) {
        PlayerPrefs.SetInt("ControlPreset", type);
        ReadControls.controlType = type;
        ReadControls.instance.SetDefaults();
        ReadControls.SetButtonStrings();
        // The guide is redisplayed after the controls are rebuilt, so it is drawn with the new
        // preset in place.
        buttonGuide.DisplayTextLocalized("options-controlpresettext", true, false);
    }

	public void RetreiveSettings(){
        // Volumes are stored from 0 to 100 and shown in steps of ten, so 70 selects option 7 and
        // the default of 100 selects 10.
        menu.items[soundVolItemNo].currentOption = PlayerPrefs.GetInt("SoundVol", 100) / 10;
        menu.items[musicVolItemNo].currentOption = PlayerPrefs.GetInt("MusicVol", 100) / 10;
        menu.items[dialogueVolItemNo].currentOption = PlayerPrefs.GetInt("DialogueVol", 100) / 10;
        menu.items[noFlickerItemNo].currentOption = PlayerPrefs.GetInt("NoFlicker", 0);
		// When nothing is saved, screen shake and difficulty default to 2, and the toggles and
		// control preset default to 0.
		menu.items[screenShakeItemNo].currentOption = PlayerPrefs.GetInt("ScreenShake", 2);
		// Screen mode comes from the current window state rather than from PlayerPrefs.
		menu.items[screenModeItemNo].currentOption = Screen.fullScreen ? 1 : 0;
        menu.items[ammoPickupItemNo].currentOption = PlayerPrefs.GetInt("PickupMode", 0);
        menu.items[aimModeItemNo].currentOption = PlayerPrefs.GetInt("AltAimMode", 0);
        menu.items[difficultyItemNo].currentOption = PlayerPrefs.GetInt("Difficulty", 2);
        menu.items[controlPresetNo].currentOption = PlayerPrefs.GetInt("ControlPreset", 0);
	}
}
