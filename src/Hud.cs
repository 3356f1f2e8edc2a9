/*
 * Stores this object's camera in a static field during Awake so other scripts can reach it.
 */
using UnityEngine;

public class Hud : MonoBehaviour {
	public static Camera hudCamera;

	void Awake () {
		hudCamera = GetComponent<Camera>();
	}
}
