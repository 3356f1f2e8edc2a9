using UnityEngine;

public class Ship : MonoBehaviour {

	public AnimationCurve wobble;
	public SpriteRenderer shipFront;
	bool jumpedOut;
	float startYPos;
	
	void Update() {
		//Player jumps out away from ship
		if (!jumpedOut && Player.instance.state == Player.State.Normal && Player.instance.transform.position.y >= transform.position.y + 1.5f) {
			shipFront.sortingOrder = 24;
			jumpedOut = true;
		}

		//Keep the startYPos no matter how you change the y position from outside
		if (transform.parent != null) {
			startYPos = transform.position.y;
		}

		//Wobble up and down if you're not riding in the ship
		if (transform.parent == null) {
			Vector3 pos = transform.position;
			// The offset comes from the curve at absolute time, so the curve's shape and wrap mode
			// decide the bob.
			pos.y = startYPos + wobble.Evaluate(Time.time);
			transform.position = pos;
		}
	}
}
