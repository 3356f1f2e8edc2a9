/*
 * Registers the game's menu-side scenes by name and builds each of them in code from the Build
 * helpers. Boot resets the engine, registers every scene, loads "startup" at once, steps one frame
 * and then calls GoToTitle on the StartUp object that the startup scene creates. Settled reads the
 * SceneLoader and the fade sprite set up in that same startup scene, so it only works after Boot.
 * The static mixer is created by Startup and handed to both SceneLoader and SoundVolume. Menu
 * items are lambdas that read scripts added after the menu is built, so the scripts only need to
 * exist by the time an item is chosen.
 */
using InControl;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using static Build;

/// <summary>
/// The game's scenes, built in code from the project's own components with what their jobs use.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The names registered here must match the strings used elsewhere to load scenes, such as
	/// "controls" in the options menu, "stage" and "shmup" in stage select, and nextActScene in
	/// Stage.
	/// </summary>
	public static void Register()
	{
		SceneManager.AddScene("startup", Startup);
		SceneManager.AddScene("menu", Menu);
		SceneManager.AddScene("controls", Controls);
		SceneManager.AddScene("mode select", ModeSelectScene);
		SceneManager.AddScene("stage select", StageSelectScene);
		SceneManager.AddScene("shigg intro", ShiggIntro);
		SceneManager.AddScene("stage", Stage);
		SceneManager.AddScene("shmup", Shmup);
		SceneManager.AddScene("ending", Ending);
		SceneManager.AddScene("credits", CreditsScene);
	}

	/// <summary>Starts the game as the player does: the first scene, then the title.</summary>
	public static void Boot(string prefsFolder = null)
	{
		// The engine is reset before anything is registered or loaded. prefsFolder is passed
		// straight through and is null by default.
		Engine.Reset(prefsFolder);
		Register();
		SceneManager.LoadNow("startup");
		// One frame is stepped before the lookup, which expects the StartUp object that the
		// Startup builder adds last. If no StartUp object is found, FindObjectOfType returns null
		// and the GoToTitle call throws.
		Engine.Step();
		UnityEngine.Object.FindObjectOfType<StartUp>().GoToTitle();
	}

	/// <summary>No scene change under way and the fade gone.</summary>
	public static bool Settled()
	{
		// The SpriteRenderer read here is the "fade" picture that Startup places on the same
		// GameObject as the SceneLoader. An alpha of exactly 0 means the fade is fully clear.
		return !SceneLoader.changingScene && SceneLoader.instance.GetComponent<SpriteRenderer>().color.a == 0;
	}

	/// <summary>
	/// Created once in Startup and shared by SceneLoader and SoundVolume, so both work on the same
	/// mixer.
	/// </summary>
	public static AudioMixer mixer;

	/// <summary>The first scene: the objects that persist, then a call to the title.</summary>
	static void Startup()
	{
		Camera().gameObject.AddComponent<Force169>();
		Text("FPS Counter", null, 12, 8, "").gameObject.AddComponent<FPSCounter>();
		mixer = new AudioMixer();
		GameObject control = Object("GameControl");
		// The 512x288 black fade starts fully transparent, so nothing is covered until the loader
		// changes its alpha.
		Picture(control, "fade", 512, 288).color = new Color(0, 0, 0, 0);
		control.AddComponent<GameControl>();
		control.AddComponent<ReadControls>();
		control.AddComponent<InControlManager>();
		control.AddComponent<Accessibility>();
		SceneLoader loader = control.AddComponent<SceneLoader>();
		loader.masterMixer = mixer;
		// The loading indicator sits at (10, -7) under GameControl and is switched off further
		// down until the loader shows it.
		loader.loading = Object("Loading", control.transform, 10, -7);
		LoadingText loadingText = loader.loading.AddComponent<LoadingText>();
		loadingText.textObject = Text("Loading Text", loader.loading.transform, 0, 0, "loading");
		loadingText.speed = 0.25f;
		loader.loading.SetActive(false);
		GameObject window = Object("Window");
		window.AddComponent<FullScreenWindow>();
		window.AddComponent<WindowAspectRatio>();
		window.AddComponent<ForceRenderRate>();
		window.AddComponent<HideMouse>();
		window.AddComponent<EscToQuit>();
		GameObject sound = Object("Sound Volume");
		sound.AddComponent<SoundVolume>().masterMixer = mixer;
		// The startup scene gets a music player with no clip.
		Music(null);
		Object("Start").AddComponent<StartUp>();
	}

	/// <summary>
	/// Every scene builds its own looping player, and the clip passed in becomes the AudioSource
	/// clip.
	/// </summary>
	static MusicPlayer Music(AudioClip song)
	{
		GameObject go = Object("Music Player");
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = song;
		source.loop = true;
		return go.AddComponent<MusicPlayer>();
	}

	/// <summary>The title: continue, new game (asking first when there is progress), options and quit.</summary>
	static void Menu()
	{
		Camera();
		Music(Clip("title music", 60));
		GameObject copyright = Text("Copyright", null, -6, -8, "title-copyright").gameObject;
		GameObject title = Object("Title Menu", null, -2, -2);
		GameObject sure = Object("Are You Sure", null, -2, -2);
		GameObject options = Object("Options Menu", null, -10, 6);
		// This StageSelect, with the back button ignored, is what the options menu's "Controls"
		// item uses to jump scenes.
		StageSelect scenes = title.AddComponent<StageSelect>();
		scenes.ignoreBackButton = true;
		// The item order matters: continueItemNo is set to 0 below, which matches "Continue" as
		// the first item.
		TextMenu titleMenu = Build.Menu(title, "title",
			Item("Continue", () => title.GetComponent<TitleMenu>().ContinueGame()),
			Item("New Game", () => title.GetComponent<TitleMenu>().NewGame()),
			Item("Options", () => { options.SetActive(true); title.SetActive(false); }),
			Item("Quit", () => GameControl.instance.QuitGame()));
		// TitleMenu is added after the menu, and the item lambdas look it up with GetComponent
		// when they run.
		TitleMenu titleScript = title.AddComponent<TitleMenu>();
		titleScript.menuScript = titleMenu;
		titleScript.continueItemNo = 0;
		titleScript.smallMenuPos = new Vector3(-2, -3, 0);
		titleScript.areYouSure = sure;
		titleScript.copyright = copyright;

		Text("Prompt", sure.transform, 0, 2, "newgame-areyousure");
		NewGame newGame = sure.AddComponent<NewGame>();
		newGame.menuScript = Build.Menu(sure, "newgame",
			Item("Yes", () => newGame.StartNewGame()),
			Item("No", () => newGame.CancelNewGame()));
		newGame.titleMenu = title;
		newGame.copyright = copyright;
		sure.SetActive(false);

		// The option lambdas capture this variable, not its current value. The assignment further
		// down is therefore enough, provided no option fires before it.
		OptionsMenu optionsScript = null;
		TextMenu optionsMenu = Build.Menu(options, "options",
			Item("Sound", null, Volumes(v => optionsScript.SetSoundVol(v))),
			Item("Music", null, Volumes(v => optionsScript.SetMusicVol(v))),
			Item("Dialogue", null, Volumes(v => optionsScript.SetDialogueVol(v))),
			Item("No Flicker", null, Option("Off", () => optionsScript.SetNoFlicker(0)), Option("On", () => optionsScript.SetNoFlicker(1))),
			Item("Screen Shake", null, Option("Off", () => optionsScript.SetScreenShake(0)), Option("Low", () => optionsScript.SetScreenShake(1)), Option("Full", () => optionsScript.SetScreenShake(2))),
			Item("Screen Mode", null, Option("Window", () => optionsScript.SetScreenMode(false)), Option("Full Screen", () => optionsScript.SetScreenMode(true))),
			Item("Ammo Pickup", null, Option("Modern", () => optionsScript.SetAmmoMode(0)), Option("Retro", () => optionsScript.SetAmmoMode(1))),
			Item("Aim Mode", null, Option("Hold", () => optionsScript.SetAimMode(0)), Option("Toggle", () => optionsScript.SetAimMode(1))),
			Item("Difficulty", null, Option("Easiest", () => optionsScript.SetDifficulty(0)), Option("Easy", () => optionsScript.SetDifficulty(1)), Option("Normal", () => optionsScript.SetDifficulty(2)), Option("Hard", () => optionsScript.SetDifficulty(3)), Option("Hardest", () => optionsScript.SetDifficulty(4))),
			Item("Control Preset", null, Option("A", () => optionsScript.SetControlPreset(0), true), Option("B", () => optionsScript.SetControlPreset(1), true), Option("C", () => optionsScript.SetControlPreset(2), true)),
			Item("Controls", () => scenes.JumpToScene("controls")),
			Item("Back", () => { title.SetActive(true); options.SetActive(false); }));
		optionsMenu.horizontalMaxWidth = 30;
		optionsScript = options.AddComponent<OptionsMenu>();
		// These indices must match the item order above, from Sound at 0 to Controls at 10. Back,
		// at 11, has no index.
		optionsScript.soundVolItemNo = 0;
		optionsScript.musicVolItemNo = 1;
		optionsScript.dialogueVolItemNo = 2;
		optionsScript.noFlickerItemNo = 3;
		optionsScript.screenShakeItemNo = 4;
		optionsScript.screenModeItemNo = 5;
		optionsScript.ammoPickupItemNo = 6;
		optionsScript.aimModeItemNo = 7;
		optionsScript.difficultyItemNo = 8;
		optionsScript.controlPresetNo = 9;
		optionsScript.controlsItemNo = 10;
		// The button guide gets an empty key and text and a line width of 40. It sits low, at y
		// -13, under the options.
		optionsScript.buttonGuide = Text("Button Guide", options.transform, 0, -13, "", "", 40);
		options.SetActive(false);
	}

	/// <summary>The rebinding menu: one item an action, then restore, cancel and save.</summary>
	static void Controls()
	{
		Camera();
		Music(Clip("title music", 60));
		GameObject go = Object("Controls Menu", null, -12, 7);
		StageSelect scenes = go.AddComponent<StageSelect>();
		scenes.ignoreBackButton = true;
		// The menu starts with no items. Both the menu and the StageSelect are handed to
		// ControlConfig.
		TextMenu menu = Build.Menu(go, "controls");
		menu.dontLocalize = true;
		menu.horizontalMaxWidth = 60;
		ControlConfig config = go.AddComponent<ControlConfig>();
		config.menu = menu;
		config.stageSelect = scenes;
	}

	/// <summary>Normal, time attack and frenzy, each with its description; cancel goes back to the title.</summary>
	static void ModeSelectScene()
	{
		Camera();
		Music(Clip("title music", 60));
		GameObject go = Object("Mode Select");
		go.AddComponent<StageSelect>();
		ModeSelect modes = go.AddComponent<ModeSelect>();
		modes.sounds = go.AddComponent<AudioSource>();
		modes.changeSelectionSound = Clip("select", 0.1f);
		modes.deselectedColor = Color.grey;
		modes.disabledColor = new Color(0.25f, 0.25f, 0.25f);
		modes.disabledSprite = Sprite("locked");
		modes.selections = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++) {
			// For i = 0, 1, 2 the x positions are -8, 0 and 8. Each mode gets a 96x96 picture with
			// an icon child at its centre.
			modes.selections[i] = Picture(Object("Mode " + i, go.transform, -8 + i * 8, 2), "mode " + i, 96, 96);
			Picture(Object("Icon", modes.selections[i].transform), "icon " + i);
		}
		modes.descriptionText = Object("Description", go.transform, -12, -5).AddComponent<TextBlitter>();
		modes.descriptionText.lineWidth = 40;
	}

	/// <summary>The stages reached so far, with best times and difficulty marks; cancel goes back to mode select.</summary>
	static void StageSelectScene()
	{
		Camera();
		Music(Clip("title music", 60));
		GameObject go = Object("Stage Select", null, -8, 5);
		StageSelect stages = go.AddComponent<StageSelect>();
		stages.backToModeSelect = true;
		// One entry a save slot, 1-1 to 3-5; only the first three acts have scenes.
		TextMenu.MenuItem[] items = new TextMenu.MenuItem[15];
		string[] names = { "1-1: Big Walker", "1-2: Big Walker", "1-3: Tuff Cookie" };
		// Only i below 3 gives a playable entry. act = i + 1 sends acts 1 and 2 to "stage" and act
		// 3 to "shmup". act and scene are declared inside the loop, so each lambda keeps its own
		// copy. For other entries, i = 7 is labelled "2-3" (7/5+1, 7%5+1) and has no action.
		for (int i = 0; i < items.Length; i++) {
			int act = i + 1;
			string scene = act < 3 ? "stage" : "shmup";
			items[i] = i < names.Length ? Item(names[i], () => { stages.SetAct(act); stages.JumpToScene(scene); stages.TimeAttack(scene); })
				: Item((i / 5 + 1) + "-" + (i % 5 + 1), null);
		}
		LoadFinishedLevels finished = go.AddComponent<LoadFinishedLevels>();
		finished.menuScript = Build.Menu(go, "stageselect", items);
		finished.title = Picture(Object("Title", null, 0, 8), "stage select");
		finished.timeAttack = Sprite("time attack");
		finished.frenzyMode = Sprite("frenzy mode");
		finished.normalBg = Object("Normal Background");
		finished.timeAttackBg = Object("Time Attack Background");
		finished.frenzyBg = Object("Frenzy Background");
		// Only the normal background starts shown.
		finished.timeAttackBg.SetActive(false);
		finished.frenzyBg.SetActive(false);
	}
}
