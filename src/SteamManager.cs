/*
 * Reports Steam as never initialized, because the property always returns false.
 */
using UnityEngine;

[DisallowMultipleComponent]

public class SteamManager : MonoBehaviour {
	public static bool Initialized {
		get {
			return false;
		}
	}
}
