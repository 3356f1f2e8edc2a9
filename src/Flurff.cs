/*
 * Enemy that turns aggressive once the player is within proximity while it is inside the camera
 * bounds, or once BulletHit is called. Aggro is never cleared. While aggressive it steps
 * horizontally toward the player, hops whenever it has no vertical velocity, and faces the player.
 * Scream plays its sound only near the screen.
 */
using UnityEngine;

public class Flurff : MonoBehaviour {

	public AudioClip screamSound;
	AudioSource sounds;
	public float pitchIncreaseAmount;
	public float proximity;
	public bool aggro;
	Animator anim;

	public float chaseSpeed;
	public Vector2 chaseDeadzone;
	public float minModifier,maxModifier;
	Rigidbody2D body;

	public float bounceHeightMax,bounceHeightMin;
	CameraController scrollScript;

	void Awake () {
		sounds = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		body = GetComponent<Rigidbody2D>();
		scrollScript = Camera.main.GetComponent<CameraController>();
	}
	
	void Update () {
		if (Vector2.Distance(transform.position,Player.instance.transform.position) <= proximity && scrollScript.cameraBounds.Contains(transform.position)) {
			anim.SetBool("Mad",true);
			aggro = true;
		}
		
		if (aggro) {
			Vector3 pos = transform.position;
			float speed = chaseSpeed;
			// The speed is rescaled every frame: chaseSpeed 4 with modifiers 0.5 to 1.5 gives 2 to
			// 6 units per second, so the chase jitters.
			speed *= Random.Range(minModifier,maxModifier);
			if (transform.position.x < Player.instance.transform.position.x - chaseDeadzone.x) {
				pos.x += speed*Time.deltaTime;
			} else if (transform.position.x > Player.instance.transform.position.x + chaseDeadzone.x) {
				pos.x -= speed*Time.deltaTime;
			}

			// A vertical velocity of exactly zero, as when resting on ground, starts a new hop of
			// random height.
			if (body.velocity.y == 0) {
				body.velocity = new Vector2(body.velocity.x,Random.Range(bounceHeightMin,bounceHeightMax));
			}

			transform.position = pos;
			if (transform.position.x < Player.instance.transform.position.x - 0.25f) {
				transform.eulerAngles = new Vector3(0f,180f,0f);
			} else if (transform.position.x > Player.instance.transform.position.x + 0.25f) {
				transform.eulerAngles = Vector3.zero;
			}
		}
	}

	public void BulletHit() {
		anim.SetBool("Mad",true);
		aggro = true;
	}

	public void Scream() {
		Rect camBounds = scrollScript.cameraBounds;
		// Growing a Rect's size keeps its min corner, so the bounds extend 2.5 units only to the
		// right and upward.
		camBounds.size += Vector2.one * 2.5f;
		if (camBounds.Contains(transform.position)) {
			sounds.clip = screamSound;
			sounds.pitch = 0.9f;
			sounds.pitch += Random.Range(-pitchIncreaseAmount,pitchIncreaseAmount);
			sounds.Play();
		}
	}
}
