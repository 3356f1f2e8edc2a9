/*
 * Runs each scene change through one persistent overlay. It fades a sprite in over the camera,
 * muting the mixer if asked, saves PlayerPrefs, loads the scene asynchronously and then fades back
 * out. The static changingScene flag drops requests made while a change is running, and TextMenu
 * reads it to block input. After the load it restores the time scale and clears the paused and
 * quitting flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class SceneLoader : MonoBehaviour
{
	public static SceneLoader instance;
	private SpriteRenderer render;
	public GameObject loading;
	public AudioMixer masterMixer;
	private bool showLoading;

	public static bool changingScene;

	private void Awake()
	{
		// Any later copy destroys itself, so the first instance, kept across loads, stays the one
		// that static calls use.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(instance.gameObject);

		render = GetComponent<SpriteRenderer>();
	}

	public static void LoadScene(string sceneName, bool fadeMusic = true)
	{
		instance.StartCoroutine(instance.LoadSceneCo(sceneName, fadeMusic));
	}

	public static void RestartScene()
	{
		instance.StartCoroutine(instance.LoadSceneCo(SceneManager.GetActiveScene().name));
	}

	private IEnumerator LoadSceneCo(string sceneName, bool fadeMusic = true)
	{
		if(changingScene)
		{
			yield break;
		}
		
		changingScene = true;
		
		transform.position = (Vector2)Camera.main.transform.position;

		while(render.color.a < 1)
		{
			Color c = render.color;
			// Alpha rises by 2 per second, so the fade-in takes half a second, and the volume
			// follows as alpha times -30.
			c.a = Mathf.MoveTowards(c.a, 1, Time.deltaTime * 2);
			render.color = c;

			if(fadeMusic)
			{
				masterMixer.SetFloat("MasterVolume", render.color.a * -30);
			}

			yield return null;
		}

		if(fadeMusic)
		{
			masterMixer.SetFloat("MasterVolume", -80);
		}
		else
		{
			//We're keeping the music, so just add this to make sure
			DontDestroyOnLoad(MusicPlayer.instance.gameObject);
		}

		PlayerPrefs.Save();

		AsyncOperation loadingScene = SceneManager.LoadSceneAsync(sceneName);
		// While activation is held back, progress stops at 0.9, which is why the wait loop
		// compares against 0.9 and not 1.
		loadingScene.allowSceneActivation = false;

		float loadStartTime = Time.realtimeSinceStartup;

		while(loadingScene.progress < 0.9f)
		{
			// The loading indicator appears only if the load takes more than one real-time second.
			if(!loading.activeSelf && Time.realtimeSinceStartup > loadStartTime + 1)
			{
				loading.SetActive(true);
			}

			yield return null;
		}

		loadingScene.allowSceneActivation = true;
	
		while(!loadingScene.isDone)
		{
			yield return null;
		}

		changingScene = false;

		masterMixer.SetFloat("MasterVolume", 0);
		loading.SetActive(false);

		transform.position = (Vector2)Camera.main.transform.position;

		Time.timeScale = GameControl.timeScale;
		GameControl.paused = false;
		PauseMenu.isQuitting = false;

		// Fades out at 5 per second, which takes 0.2 s, and stops early if another change starts,
		// leaving the overlay to that change.
		while(render.color.a > 0 && !changingScene)
		{
			Color c = render.color;
			c.a = Mathf.MoveTowards(c.a, 0, 5f * Time.deltaTime);
			render.color = c;

			yield return null;
		}
	}
}
