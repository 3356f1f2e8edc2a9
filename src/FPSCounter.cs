/*
 * Shows frames per second from the smoothed frame time: 0.016 s rounds up to 63, which is then
 * scaled by Time.timeScale.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
	StaticText counterText;	

	void Start () {
        counterText = GetComponent<StaticText>();
	}

	void Update () {
		counterText.Text = (Mathf.CeilToInt(1f / Time.smoothDeltaTime) * Time.timeScale).ToString() + " FPS";
	}
}
