using UnityEngine;

public class Rocket : MonoBehaviour {

	public float speed;
	public float acceleration;
	public bool comeFromLeft;
	float currentSpeed;

	// Update is called once per frame
	void Update () {
		if (comeFromLeft) {
			// comeFromLeft forces speed negative, so the translation along -x flips to +x.
			speed = -Mathf.Abs(speed);
		}
		// currentSpeed is a per-frame distance that grows in size by acceleration·dt and is capped
		// at speed·dt, keeping the sign of speed.
		currentSpeed = Mathf.Sign(speed) * Mathf.Min(Mathf.Abs(speed)*Time.deltaTime, Mathf.Abs(currentSpeed) + acceleration*Time.deltaTime);
		transform.Translate(new Vector3(-currentSpeed,0,0),Space.Self);
	}
}
