/*
 * Picks a vSync count so frames arrive at about 60 per second, falling back to no vSync with a 60
 * fps target when the refresh rate fits neither case.
 */
using UnityEngine;

public class ForceRenderRate : MonoBehaviour {

	private float Rate = 60f;

	float currentFrameTime;
	
	void Start () {
		SetRenderRate();
	}

	public static void SetRenderRate() {
		Debug.Log("Refresh Rate is " + Screen.currentResolution.refreshRate.ToString());
		if (Screen.currentResolution.refreshRate % 60 == 0) {
			// A 120 Hz display gives 2, so every second refresh is shown.
			QualitySettings.vSyncCount = Screen.currentResolution.refreshRate / 60;
			Debug.Log("VSync Count is " + QualitySettings.vSyncCount.ToString());
		} else if (Screen.currentResolution.refreshRate % 60 == 59) {
			// Rates just below a multiple of 60 are rounded up: 59 Hz gives (59+1)/60 = 1, and 119
			// Hz gives 2.
			QualitySettings.vSyncCount = (Screen.currentResolution.refreshRate+1) / 60;
			Debug.Log("VSync Count is " + QualitySettings.vSyncCount.ToString());
		} else {
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 60;
		}
	}
}
