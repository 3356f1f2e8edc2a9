/*
 * Runs the pause menu's actions: resume, quit to menu and reload checkpoint. Quit and reload
 * restore the time scale, clear the paused flag and reset difficulty scaling, then hand off to
 * SceneLoader. isQuitting stays true until the next load finishes or this menu is enabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
	public TextMenu menuScript;
	public AudioSource pauseAudio;
	public AudioClip resumeSound;

	public static bool isQuitting;

	public void ResumeGame()
	{
		StartCoroutine(ResumeGameCo());
	}

	public void QuitToMenu()
	{
		// The loader's fade advances by Time.deltaTime, so the time scale has to be running again
		// before loading starts.
		Time.timeScale = GameControl.timeScale;
		GameControl.paused = false;
		isQuitting = true;

		CheckPoint.ResetAll();
		Difficulty.DifficultyScale = 1;

		SceneLoader.LoadScene("menu", true);
	}

	public void ReloadCheckpoint()
	{
		Time.timeScale = GameControl.timeScale;
		GameControl.paused = false;
		Difficulty.DifficultyScale = 1;

		SceneLoader.RestartScene();
	}

	void OnEnable()
	{
		menuScript.currentSelection = 0;
		menuScript.BuildMenu();

		isQuitting = false;
	}

	IEnumerator ResumeGameCo()
	{
		pauseAudio.PlayOneShot(resumeSound);

		// Clearing the flag waits until the end of this frame, so everything else that runs this
		// frame still sees the game as paused.
		yield return new WaitForEndOfFrame();

		GameControl.paused = false;
	}

    // Update is called once per frame
    void Update()
    {
        if(ReadControls.bPress)
		{
			ResumeGame();
		}
    }
}
