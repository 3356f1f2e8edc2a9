/*
 * Sets the child Spawner's active flag on every physics step.
 */
using UnityEngine;

public class Trumpo : MonoBehaviour {
	Spawner spawner;
	NoiseOnAppear appearNoise;
	void Awake () {
		spawner = GetComponentInChildren<Spawner>();
		appearNoise = GetComponent<NoiseOnAppear>();
	}

	void FixedUpdate () {
		spawner.active = true;
	}
}
