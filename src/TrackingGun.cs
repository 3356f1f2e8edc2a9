/*
 * Rotates a gun around z toward the player at up to rotateSpeed degrees per second. The angle is
 * added to the parent's local z, and the y rotation is copied from the parent. Running in
 * LateUpdate uses positions already moved this frame.
 */
using UnityEngine;

public class TrackingGun : MonoBehaviour {
	
	public float rotateSpeed;
	SpriteRenderer render;
	public Vector2 offset;

	public bool flipRotation = true;

	void Awake () {
		render = GetComponent<SpriteRenderer>();
	}

	void LateUpdate () {
		Vector2 direction = (Vector2)transform.position+offset - (Vector2)Player.instance.transform.position;
		direction.Normalize();
		RotateGun(direction);
	}

	void RotateGun(Vector2 direction) {
		if (flipRotation) {
			// Folding x to positive keeps the angle between -90 and 90: (-0.6, 0.8) becomes (0.6,
			// 0.8), about 53° instead of 127°.
			direction.x = Mathf.Abs(direction.x);
		}
		float desiredZAngle = transform.parent.localEulerAngles.z + Mathf.Atan2(direction.y,direction.x)*Mathf.Rad2Deg;
		float currentZAngle = Mathf.MoveTowardsAngle(transform.eulerAngles.z,desiredZAngle,rotateSpeed*Time.deltaTime);
		transform.rotation = Quaternion.Euler(new Vector3(0,transform.parent.eulerAngles.y,currentZAngle));
	}
}
