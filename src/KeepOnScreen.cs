/*
 * Clamps the object's x to the camera bounds, y never, starting at once or, with
 * waitTillEnteredScreen, only after its position first lies inside those bounds.
 */
using UnityEngine;

public class KeepOnScreen : MonoBehaviour {
	bool keepingOnScreen;
	public bool waitTillEnteredScreen = true;
	CameraController camController;
	void Awake () {
		camController = Camera.main.GetComponent<CameraController>();
		if (!waitTillEnteredScreen) {
			keepingOnScreen = true;
		}
	}

	void Update () {
		if (keepingOnScreen) {
			Vector3 pos = transform.position;
			pos.x = Mathf.Clamp(pos.x,camController.cameraBounds.min.x,camController.cameraBounds.max.x);
			transform.position = pos;
		} else {
			if (camController.cameraBounds.Contains(transform.position)) {
				keepingOnScreen = true;
			}
		}
	}
}
