/*
 * Turns an object to face the player horizontally by one of three means: flipping the sprite's X,
 * mirroring the x scale, or setting the y rotation to 0 or 180. Within deadzone of the player's x
 * nothing changes, so the facing holds steady. inverseDirections swaps which side counts as
 * facing.
 */
using UnityEngine;

public class FacePlayer : MonoBehaviour {
	public float deadzone;
	public bool inverseDirections;
	public bool useSpriteXFlip;
	public SpriteRenderer sprite;
	public bool useScale;
	void Update () {
		if (useSpriteXFlip) {
			if (Player.instance.transform.position.x > transform.position.x + deadzone) {
				sprite.flipX = !inverseDirections;
			}
			if (Player.instance.transform.position.x < transform.position.x - deadzone) {
				sprite.flipX = inverseDirections;
			}
		} else {
			if (useScale) {
				if (Player.instance.transform.position.x > transform.position.x + deadzone) {
					// The scale is set to exactly (-1,1,1) or (1,1,1), so any other scale on this
					// transform is replaced.
					transform.localScale = Vector3.one - (!inverseDirections ? Vector3.right*2 : Vector3.zero);
				}
				if (Player.instance.transform.position.x < transform.position.x - deadzone) {
					transform.localScale = Vector3.one - (!inverseDirections ? Vector3.zero : Vector3.right*2);
				}
			} else {
				Vector3 eulerAngles = transform.localEulerAngles;
				if (Player.instance.transform.position.x > transform.position.x + deadzone) {
					eulerAngles.y = inverseDirections ? 0 : 180;
				}
				if (Player.instance.transform.position.x < transform.position.x - deadzone) {
					eulerAngles.y = inverseDirections ? 180 : 0;
				}
				transform.localEulerAngles = eulerAngles;
			}
		}
	}
}
