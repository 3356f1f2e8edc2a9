/*
 * Follows an assigned enemy's x and sits 1.75 above the first non-trigger ground within 20 units
 * below, growing by scaleSpeed per second. It destroys itself when the enemy is gone, no ground is
 * hit, the enemy is no more than 3.5 above it, or it is over 9 above the camera.
 */
using UnityEngine;

public class WarningSign : MonoBehaviour {

	public Transform assignedEnemy;
	public LayerMask raycastLayers;
	public float scaleSpeed;
	
	void Update () {
		if (assignedEnemy != null) {
			Vector3 position = transform.position;
			position.x = assignedEnemy.position.x;
			RaycastHit2D hit = Physics2D.Raycast(transform.position,Vector2.down,20,raycastLayers);
			if (hit && !hit.collider.isTrigger) {
				position.y = hit.point.y + 1.75f;
			} else {
				Destroy(gameObject);
			}
			transform.position = position;
			transform.localScale += (Vector3)Vector2.one * (scaleSpeed*Time.deltaTime);
			if (assignedEnemy.position.y <= transform.position.y + 3.5f || transform.position.y > CameraController.instance.transform.position.y + 9f) {
				Destroy(gameObject);
			}
		} else {
			Destroy(gameObject);
		}
	}
}
