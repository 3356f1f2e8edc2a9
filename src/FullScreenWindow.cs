/*
 * Persistent singleton that records the starting screen resolution. Alt+Enter toggles between
 * fullscreen at that resolution and a 1280×720 window. The cursor is hidden in fullscreen, and
 * frame pacing is recomputed after each switch.
 */
using UnityEngine;

public class FullScreenWindow : MonoBehaviour {
	public static bool fullScreen = true;
	public static FullScreenWindow instance;
	public static Resolution defaultRes;
	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			defaultRes = Screen.currentResolution;
			SetScreenMode(Screen.fullScreen);
		}	
	}
	
	void Update () {
		if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) {
			if (Input.GetKeyDown(KeyCode.Return)) {
				SetScreenMode(!Screen.fullScreen);
			}
		}
	}

	public void SetScreenMode(bool full) {
		if (full) {
			Screen.SetResolution(defaultRes.width, defaultRes.height, true, 60);
		} else {
			Screen.SetResolution(1280,720, false);
		}
		Cursor.visible = !full;
		ForceRenderRate.SetRenderRate();
	}
}
