using UnityEngine;

public class EscToQuit : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Escape quits only when the global escToQuit setting is on.
		if (GameControl.escToQuit) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit();
			}
		}
	}
}
