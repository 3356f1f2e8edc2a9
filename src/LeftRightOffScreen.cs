/*
 * Moves the object back and forth horizontally, turning around once it is more than width beyond
 * either camera edge. With xFlip, the y rotation follows dir.
 */
using UnityEngine;

public class LeftRightOffScreen : MonoBehaviour {
	public float speed;
	[Range(-1,1)]
	public int dir = -1;
	public float width;
	public bool xFlip = true;

	void Update () {
		if (transform.position.x < CameraController.instance.cameraBounds.xMin - width) {
			dir = 1;
		} else if (transform.position.x > CameraController.instance.cameraBounds.xMax + width) {
			dir = -1;
		}

		transform.position += Vector3.right*dir*speed*Time.deltaTime;

		if (xFlip) {
			Vector3 euler = transform.eulerAngles;
			euler.y = dir == -1 ? 0 : 180;
			transform.eulerAngles = euler;
		}
	}
}
