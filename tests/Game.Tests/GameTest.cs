using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game as the example does, from an empty world and its own PlayerPrefs file;
/// the game's statics that outlive a scene (and the random numbers) are put back first, as a new run
/// would have them.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		SceneLoader.changingScene = false;
		GameControl.paused = GameControl.timeAttack = GameControl.frenzyMode = false;
		GameControl.timeScale = 1;
		PauseMenu.isQuitting = false;
		CheckPoint.ResetAll();
		ActStartPos.StartAtAct = 0;
		ReadControls.controlType = 0;
		Difficulty.difficultyLevel = 2;
		Difficulty.DifficultyScale = 1;
		ShiggDialogue.sceneToPlay = 1;
		UnityEngine.Random.InitState(0);
		Scenes.Register();
	}

	/// <summary>Boots with the prefs set so far and waits for the title.</summary>
	protected void Boot(Action<string> setPrefs = null)
	{
		if (setPrefs != null) {
			Engine.Reset(prefs);
			setPrefs(prefs);
			PlayerPrefs.Save();
		}
		Scenes.Boot(prefs);
		WaitForScene("menu");
	}

	/// <summary>Runs until the scene is loaded and faded in, and the loader is done with it.</summary>
	protected static void WaitForScene(string name, int maxFrames = 1200)
	{
		Assert.True(Engine.StepUntil(() => Scenes.Settled() && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == name, maxFrames),
			"scene " + name + " not reached; in " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Engine.Step(2);
	}

	/// <summary>Holds the keys for that many frames, then lets go for one frame.</summary>
	protected static void Press(int frames, params KeyCode[] keys)
	{
		foreach (KeyCode k in keys)
			Input.SetKey(k, true);
		Engine.Step(frames);
		Input.ReleaseAll();
		Engine.Step();
	}

	protected static string[] Texts()
	{
		return UnityEngine.Object.FindObjectsOfType<TextBlitter>().Select(t => t.shownText).Where(t => t != "").ToArray();
	}

	public void Dispose()
	{
		Engine.Reset(prefs);
		if (Directory.Exists(prefs))
			Directory.Delete(prefs, true);
	}
}
