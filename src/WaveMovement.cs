/*
 * Moves left at xSpeed and sets y to its starting height plus the curve's value, scaled by
 * amplitude. The curve is sampled at the distance from the camera's x times frequency, so the wave
 * shape stays fixed relative to the camera.
 */
using UnityEngine;

public class WaveMovement : MonoBehaviour {

	public float xSpeed;
	public AnimationCurve curve;
	public float frequency;
	public float amplitude;
	float yInit;
	void Awake() {
		yInit = transform.position.y;
	}

	void Update () {
		Vector3 position = transform.position;
		position.x -= xSpeed*Time.deltaTime;
		float evaluation = curve.Evaluate((transform.position.x - Camera.main.transform.position.x)*frequency)*amplitude;
		position.y = yInit + evaluation;
		transform.position = position;
	}
}
