/*
 * Holds static game-wide flags and keeps one instance; a second copy destroys its game object.
 * Awake also loads the language file whenever the LocalizedText strings are still empty.
 */
using UnityEngine;

public class GameControl : MonoBehaviour {

	public static bool paused;

	public static bool frenzyMode = false;
	public static bool timeAttack = false;
	public static bool chipmunk;
	public static bool initialized = false;
	public static float timeScale = 1;
	public static bool escToQuit = false;
	public static bool altAimMode;

	public static GameControl instance;
	
	public void QuitGame() {
		Debug.Log("Game Quit");
		Application.Quit();
	}

	public void Awake() {
		if (instance != null) {
			Destroy(gameObject);
		} else {
			instance = this;
		}
		if (!initialized) {
			initialized = true;
		}
		if (LocalizedText.strings.Count == 0) {
			LocalizedText.LoadLanguageFile();
		}
	}
}
