/*
 * Walks at xSpeed along dir. Unless fallOffLedges is set, a downward ray cast ahead of it that
 * finds no ground within raycastLength turns it around, and only then is flipObject applied.
 */
using UnityEngine;

public class PatrolLeftright : MonoBehaviour {

	[HideInInspector]
	public int dir = -1;
	Rigidbody2D body;
	public float xSpeed;
	public float raycastLength = 3;
	public float rayOriginX;
	public LayerMask groundLayer;
	public bool flipObject;
	public bool fallOffLedges;
	void Awake () {
		body = GetComponent<Rigidbody2D>();
	}

	void Update () {
		body.velocity = new Vector2(xSpeed * dir,body.velocity.y);

		if (!fallOffLedges) {
			Vector2 origin = transform.position;
			// Multiplying by dir puts the probe on the walking side, for example 0.5 to the right
			// when dir is 1.
			origin.x += rayOriginX * dir;
			RaycastHit2D hit = Physics2D.Raycast(origin,-Vector2.up,raycastLength,groundLayer);
			if (hit.collider == null) {
				dir = -dir;
			}
			if (flipObject) {
				transform.eulerAngles = new Vector3(0f,dir == -1 ? 0 : 180,0f);
			}
		}
	}
}
