using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceHopper : MonoBehaviour {
	//Components
	public Mount mountScript;
	public Collider2D bottomCollider;
	public LayerMask groundingLayers;
	public Rigidbody2D body;
	public Animator anim;

	//Logic variables
	bool isGrounded, bouncing;
	public float jumpStrength, pauseBetweenBounces;
	float scaleFactor;
	public AudioSource sounds;
	public AudioClip bounceSound;
	public float pitchVariation;
	Rigidbody2D playerBody;
	public float mountDistance;
	bool hitEnemy;
	bool playerColliderEnabled;
	
	void Update() {
		// Grounded runs every frame even after the mount is used, so enemies under the hopper are
		// still killed.
		playerBody = Player.instance.body;
		isGrounded = Grounded();

		//Do nothing once the mount has been used
		if (mountScript.used) return;

		if (mountScript.fullyMounted) {
			//Enable the player's space hopper collider
			if (!playerColliderEnabled) {
				Player.instance.GetComponent<PlayerMovement>().spaceHopperCollider.SetActive(true);
				playerColliderEnabled = true;
			}
			
			if (isGrounded && !bouncing) {
				StartCoroutine(Bounce());
				bouncing = true;
			}

			//Squash and stretch depending on jump and fall speeds
			bool rising = body.velocity.y > 0;
			if (isGrounded) scaleFactor = 0; //Get out of squash/stretch when you have hit the ground
			else scaleFactor = Mathf.MoveTowards(scaleFactor, rising ? 0.25f : -0.25f, 0.2f * Time.deltaTime); 
			transform.localScale = new Vector3(1 - scaleFactor, 1 + scaleFactor, 1);
		}
		//This is the object you're not mounted on
		//If the player is floating in midair, check for an immidiate mounting
		else if (Vector2.Distance(transform.position, playerBody.position) <= mountDistance 
			&& playerBody.position.y >= transform.position.y + 0.5f && playerBody.velocity.y <= 0) {
			Player.instance.GetComponent<PlayerMovement>().ridingObject = gameObject;
		}
	}

	//----------------------------------

	IEnumerator Bounce() {
		body.velocity = Vector2.zero;
		anim.SetBool("Squish", true);
		PlaySound(1.5f);

		//Pause before bouncing unless an enemy was hit
		if (!hitEnemy) yield return new WaitForSeconds(pauseBetweenBounces);

		body.velocity = new Vector2(body.velocity.x, hitEnemy ? jumpStrength * 0.8f : jumpStrength);
		anim.SetBool("Squish", false);
		hitEnemy = false;
		PlaySound(0.75f);
		while (isGrounded) yield return null;
		bouncing = false;
	}

	void PlaySound(float basePitch = 1) {
		sounds.Stop();
		sounds.clip = bounceSound;
		sounds.pitch = Random.Range(basePitch - pitchVariation, basePitch + pitchVariation);
		sounds.Play();
	}

	/// <summary>
	/// Six rays are spaced a fifth of the collider's width apart, covering from its left edge to
	/// its right edge. Each reaches 0.125 units past the collider's bottom.
	/// </summary>
	bool Grounded() {
		//Creates 6 rays and checks for any ground hits, also destroys enemies below you
		bool hitAnything = false;
		float lineDistance = bottomCollider.bounds.size.x / 5;
		for (int i = 0; i <= 5; i++) {
			Vector2 start = new Vector2(bottomCollider.bounds.min.x, bottomCollider.bounds.center.y);
			float distance = bottomCollider.bounds.size.y;
			start += Vector2.right * lineDistance * i;
			RaycastHit2D ray = Physics2D.Raycast(start, -transform.up, distance * 0.5f + 0.125f, groundingLayers);
			Debug.DrawLine(start, start - (Vector2)transform.up * (distance * 0.5f + 0.125f), Color.red, 0, false);
			if (ray.collider != null) {
				hitAnything = true;
				// hitEnemy is set even when the object has no Enemy component, so the next bounce
				// is still the quick one.
				if (ray.collider.CompareTag("Enemy")) {
					Enemy e = ray.collider.GetComponent<Enemy>();
					if (e != null) e.KillEnemy(false);
					hitEnemy = true;
				}
			}
		}
		return hitAnything;
	}
}
