using UnityEngine;

public class MovingPlatform : MonoBehaviour {

	public Vector2 distance, speed;
	private Vector3 origin;
	private float time;
	private Rigidbody2D body;
	void Awake () {
		body = GetComponent<Rigidbody2D>();
	}
	void OnEnable () {
		origin = transform.position;
	}
	void FixedUpdate () {
		// Y follows sine and x follows cosine, or sine, on the next line. With equal speeds and
		// cosine on x this traces an ellipse around origin. Z is forced to 0.
		transform.position = new Vector3(transform.position.x,origin.y + Mathf.Sin(Time.time*speed.y) * distance.y,0);
		transform.position = new Vector3(origin.x + (alwaysUseSine ? Mathf.Sin(Time.time*speed.x) : Mathf.Cos(Time.time*speed.x)) * distance.x,transform.position.y,0);
	}

	void OnCollisionEnter2D(Collision2D collision) {
		// A contact normal pointing straight down means the other body is on top. Only unparented
		// objects are attached, so they ride along.
		if (collision.contacts[0].normal == -Vector2.up) {
			if (collision.transform.parent == null) {
				collision.gameObject.transform.parent = transform;
			}
		}
	}
	
	void OnCollisionExit2D(Collision2D collision) {
		// Only objects this platform parented are released.
		if (collision.transform.parent == transform) {
			collision.gameObject.transform.parent = null;
		}
	}
	
	public bool alwaysUseSine;
	
}
