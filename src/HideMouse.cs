/*
 * Hides the cursor in fullscreen and shows it in a window, set once at start.
 */
using UnityEngine;

public class HideMouse : MonoBehaviour {
	void Start () {
		Cursor.visible = !Screen.fullScreen;
	}
}
