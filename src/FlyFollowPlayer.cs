/*
 * Flies toward the player's position plus offset on both axes. Each axis flips direction only once
 * the target leaves the dead zone, so inside it the object keeps its last direction and never
 * halts. Speed per axis eases toward topSpeed times direction; Stop eases both axes to zero using
 * acceleration.x, and Resume restores the chase.
 */
using UnityEngine;

public class FlyFollowPlayer : MonoBehaviour {

	/// <summary>
	/// Starts heading left; dir.y starts at 0, so vertical speed aims at 0 until the target leaves
	/// the vertical dead zone.
	/// </summary>
	Vector2 dir = -Vector2.right;
	public Vector2 topSpeed;
	public Vector2 acceleration;
	public Vector2 deadZone;
	Transform player;
	Vector2 currentSpeed;
	public bool useRigidbody;
	Rigidbody2D body;
	public Vector3 offset;
	bool stopped;
	public bool flipObject = true;

	void Start () {
		player = Player.instance.transform;
		body = GetComponent<Rigidbody2D>();
	}

	void Update () {
		if (player.position.x + offset.x > transform.position.x + deadZone.x) {
			dir.x = 1;
		} else if (player.position.x + offset.x < transform.position.x - deadZone.x) {
			dir.x = -1;
		}

		if (player.position.y + offset.y > transform.position.y + deadZone.y) {
			dir.y = 1;
		} else if (player.position.y + offset.y < transform.position.y - deadZone.y) {
			dir.y = -1;
		}

		if (flipObject) {
			// Moving right rotates the object 180 degrees around y; moving left resets it to 0.
			transform.eulerAngles = new Vector3(0f,dir.x == 1 ? 180 : 0,0f);
		}

		if (!stopped) {
			currentSpeed.x = Mathf.MoveTowards(currentSpeed.x,topSpeed.x*dir.x,acceleration.x*Time.deltaTime);
			currentSpeed.y = Mathf.MoveTowards(currentSpeed.y,topSpeed.y*dir.y,acceleration.y*Time.deltaTime);	
		} else {
			currentSpeed = Vector2.MoveTowards(currentSpeed,Vector2.zero,acceleration.x*Time.deltaTime);
		}

		if (useRigidbody) {
			body.velocity = currentSpeed;
		} else {
			transform.Translate(currentSpeed*Time.deltaTime);
		}
	}

	public void Stop() {
		stopped = true;
	}

	public void Resume() {
		stopped = false;
	}
}
