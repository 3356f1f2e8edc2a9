/*
 * Unparents every direct child on awake, leaving them at the scene root.
 */
using UnityEngine;

public class Folder : MonoBehaviour {

	void Awake () {
		 foreach (Transform c in GetComponentsInChildren<Transform>()) {
			if (c.transform.parent == transform) {
				c.transform.parent = null;
			}
		}
	}
}
