/*
 * Drifts on SineWave until the player comes within proximity, then runs one attack sequence. It
 * stops drifting, plays the windup, rotates to -90, shakes for half a second, then plays the
 * attack sound and enables Rocket. activated keeps the sequence from starting twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointDexter : MonoBehaviour {
	public SineWave sineWaveScript;
	public Rocket rocketScript;
	public float rotateSpeed;
	public AudioClip windupSound;
	public AudioClip attackSound;
	public AudioSource sounds;
	public float proximity;
	bool activated;

	void Awake () {
		sineWaveScript.enabled = true;
		rocketScript.enabled = false;
	}

	void Update () {
		if (!activated && Vector2.Distance(transform.position,Player.instance.transform.position) < proximity) {
			StartCoroutine(RotateThenFire());
			activated = true;
		}
	}

	IEnumerator RotateThenFire() {
		sineWaveScript.enabled = false;
		sounds.clip = windupSound;
		sounds.pitch = Random.Range(0.8f,1.3f);
		sounds.Play();

		float zAngle = 0;
		// MoveTowards never overshoots, so the loop ends exactly at -90; a rotateSpeed of 0 never
		// ends it.
		while (zAngle > -90) {
			zAngle = Mathf.MoveTowards(zAngle,-90,rotateSpeed*Time.deltaTime);
			transform.eulerAngles = new Vector3(0,0,zAngle);
			yield return null;
		}

		float startTime = Time.time;

		Vector3 startPos = transform.position;

		while (Time.time < startTime + 0.5f) {
			// Sampling Perlin noise at Time·60 gives rapid change; subtracting 0.5 centres it on
			// zero, and the 0.18 scale keeps the shake within about ±0.09 units.
			float x = (Mathf.PerlinNoise(Time.time*60,0f)-0.5f);
			float y = (Mathf.PerlinNoise(0f,Time.time*60)-0.5f);
			transform.position = startPos + new Vector3(x*0.18f,y*0.18f,0f);
			yield return null;
		}

		sounds.clip = attackSound;
		sounds.Play();
		rocketScript.enabled = true;
	}
}
