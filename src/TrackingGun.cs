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
		// This vector points from the player to the gun's offset point.
		Vector2 angle = (Vector2)transform.position+offset - (Vector2)Player.instance.transform.position;
		angle.Normalize();
		RotateGun(angle);
	}

	void RotateGun(Vector2 angle) {
		if (flipRotation) {
			// Taking the absolute value of x keeps the angle within -90..90, so the gun never
			// turns upside down.
			angle.x = Mathf.Abs(angle.x);
		}
		float zAngle = transform.parent.transform.localEulerAngles.z + Mathf.Atan2(angle.y,angle.x)*Mathf.Rad2Deg;
		float desiredZAngle = Mathf.MoveTowardsAngle(transform.eulerAngles.z,zAngle,rotateSpeed*Time.deltaTime);
		// It keeps the parent's Y flip so the gun mirrors with its owner.
		transform.rotation = Quaternion.Euler(new Vector3(0,transform.parent.eulerAngles.y,desiredZAngle));
	}
}
