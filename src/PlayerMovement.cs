/*
 * Moves the player each frame from stick input: horizontal acceleration, crouching with a smaller
 * hitbox, facing and skid effects. A final branch handles riding a mount, free vertical flight
 * when hang gliding or in shmup mode, or normal Flap movement. FixedUpdate keeps the player inside
 * the camera bounds. A right bumper press starts the Dash coroutine, which spends stamina, grants
 * invincibility and stops at walls, and Dismount restores the on-foot state.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement : MonoBehaviour {

	[Range(-1, 1)]
	public int dir = 1;
	public float topSpeed;
	public float acceleration;
	public float deceleration;
	public float crawlSpeed;
	private Rigidbody2D body;
	public SpriteRenderer playerSprite;
	private Animator anim;
	public bool crouch;
	public GameObject gun;
	private Flap flapScript;
	private Zap zapScript;
	public bool anchor;
	private BoxCollider2D hitBox;
	private Vector2 hitboxOffset,
	hitboxSize;
	public Vector2 crouchHitbox,
	crouchOffset;
	public ParticleSystem feetParticles;
	public AudioSource skidSound;
	public float speedBrake;
	private CameraController scrollScript;
	private float defaultGravityScale;
	public float dashLength;
	public float dashSpeed;
	public float dashWaitTime;
	public float staminaUse;
	[HideInInspector]
	public bool dashing;
	public ParticleSystem dashParticles;
	public AudioClip dashSound;
	public AudioClip wallHitSound;
	public AudioClip dashRechargeSound;
	public AudioClip noDashSound;
	public LayerMask walls;
	private AudioSource sounds;
	public GameObject ridingObject;
	public bool latchedOntoObject;
	private Transform rideLockPoint;
	public bool shmupMode;
	public bool hangGliding;
	public GameObject spaceHopperCollider;
	public static PlayerMovement instance;

	void Awake () {
		body = GetComponent<Rigidbody2D>();
		anim = playerSprite.gameObject.GetComponent<Animator>();
		flapScript = GetComponent<Flap>();
		zapScript = GetComponentInChildren<Zap>();
		sounds = GetComponent<AudioSource>();
		defaultGravityScale = body.gravityScale;
		hitBox = GetComponent<BoxCollider2D>();
		hitboxOffset = hitBox.offset;
		hitboxSize = hitBox.size;
		scrollScript = Camera.main.GetComponent<CameraController>();
		instance = this;
	}
	
    void Start() {
		if (CheckPoint.savedData.startPoint.HasValue) {
			if (CheckPoint.savedData.dir != 0) {
				dir = CheckPoint.savedData.dir;
			}
		}
    }
	
	void Update() {
		// Until the autoscroll is stopped, shmup mode forces autoscroll at speed 0.125 every frame
		// and faces the player right.
		if (shmupMode && !Scrolling.instance.stoppedAutoScroll) {
			CameraController.state = CameraController.CameraState.autoScroll;
			Scrolling.playerFollowsAutoscroll = true;
			Scrolling.autoscrollSpeed = 0.125f;
			dir = 1;
		}
		if (!GameControl.paused) {
			float input = ReadControls.control.x;
			// Pressing the right trigger anchors the player and unlocks aim; releasing the trigger
			// ends the anchor.
			if (ReadControls.rightTriggerPress) {
				anchor = true;
				zapScript.lockAim = false;
			}
			if (!ReadControls.rightTrigger) {
				anchor = false;
			}
			Vector2 newVelocity = body.velocity;
			if (input > 0 && !anchor) {
				if (body.velocity.x < topSpeed) {
					// Hang gliding halves acceleration; e.g. acceleration 40 adds 20 per second,
					// capped at topSpeed.
					newVelocity.x = Mathf.Min(newVelocity.x + (hangGliding ? acceleration * 0.5f : acceleration) * Time.deltaTime, topSpeed);
				}
			} else if (input < 0 && !anchor) {
				if (body.velocity.x > -topSpeed) {
					newVelocity.x = Mathf.Max(newVelocity.x - (hangGliding ? acceleration * 0.5f : acceleration) * Time.deltaTime, -topSpeed);
				}
			} else {
				// With no input, or while anchored, speed eases toward zero.
				newVelocity.x = Mathf.MoveTowards(newVelocity.x, 0, (hangGliding ? deceleration * 0.5f : deceleration) * Time.deltaTime);
			}
			if (crouch) {
				newVelocity.x = Mathf.Clamp(newVelocity.x, -crawlSpeed, crawlSpeed);
			}
			// Speed above topSpeed, set by other code, bleeds off at speedBrake per second but
			// never drops below topSpeed this way.
			if (Mathf.Abs(newVelocity.x) > topSpeed) {
				newVelocity.x = Mathf.Max(topSpeed, Mathf.Abs(newVelocity.x) - (speedBrake) * Time.deltaTime) * Mathf.Sign(newVelocity.x);
			}
			body.velocity = newVelocity;

			// A dash needs stamina above zero; otherwise the failure sound plays and the stamina
			// bar shakes.
			if (ReadControls.rightBumperPress && !dashing) {
				if (UIBar.stamina.CurrentValue > 0) {
					StartCoroutine(Dash());
				} else {
					sounds.clip = noDashSound;
					sounds.Stop();
					sounds.pitch = 1;
					sounds.Play();
					UIBar.stamina.GetComponent<PerlinShake>().intensity = 2;
				}
			}
			// Facing follows input only while aim is unlocked, and shmup mode never changes facing
			// here.
			if (!zapScript.lockAim && !shmupMode) {
				if (input > 0 && playerSprite.flipX) {
					playerSprite.flipX = false;
					dir = 1;
				} else if (input < 0 && !playerSprite.flipX) {
					playerSprite.flipX = true;
					dir = -1;
				}
			}
			
			if (input != 0 || (body.velocity.x != 0 && !anchor)) {
				anim.SetBool("Walking", true);
			} if ((input == 0 && body.velocity.x == 0) || anchor) {
				anim.SetBool("Walking", false);
			}
			// The walk animation plays at least at half speed and runs backwards when aim is
			// locked and the player moves against their facing.
			anim.SetFloat("WalkSpeed", Mathf.Max(Mathf.Abs(body.velocity.x / topSpeed), 0.5f) * ((zapScript.lockAim && Mathf.Sign(body.velocity.x) != dir) ? -1 : 1));

			float verticalInput = ReadControls.control.y;
			// Crouching needs the stick fully down while grounded, and not while anchored, riding,
			// gliding or in shmup mode.
			bool canCrouch = verticalInput == -1 && flapScript.grounded && !anchor && ridingObject == null && !hangGliding && !shmupMode;
			if (canCrouch) {
				crouch = true;
			}
			// The crouch is kept while a ceiling is overhead, so standing up cannot push into it.
			if (crouch && !canCrouch && !UnderCeiling()) {
				crouch = false;
			}
			anim.SetBool("Crouch", crouch);

			hitBox.size = (crouch ? crouchHitbox : hitboxSize);
			hitBox.offset = (crouch ? crouchOffset : hitboxOffset);
			// Skidding means grounded movement against the facing direction, on foot and with aim
			// unlocked.
			bool skidding = !zapScript.lockAim && flapScript.grounded && Mathf.Abs(body.velocity.x) != 0 && Mathf.Sign(body.velocity.x) != dir && ridingObject == null && !hangGliding && !shmupMode;
			ParticleSystem.EmissionModule emit = feetParticles.emission;
			emit.enabled = skidding;
			// The skid sound starts once with a random pitch and stops as soon as skidding ends.
			if (!skidSound.isPlaying & skidding) {
				skidSound.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
				skidSound.Play();
			} else if (skidSound.isPlaying && !skidding) {
				skidSound.Stop();
			}

			anim.SetBool("ShmupMode", shmupMode); 

			anim.SetBool("Riding", ridingObject != null && latchedOntoObject);
			if (ridingObject != null) {
				// The lock point is cached from the mount and cleared on dismount.
				if (rideLockPoint == null) {
					rideLockPoint = ridingObject.GetComponent<Mount>().lockPlayerTo;
				}
				Vector3 riderOffset = Vector3.up * 1.25f;
				// Once latched, the mount is pulled under the player's x and the player is pinned
				// 1.25 above the lock point.
				if (latchedOntoObject) {
					Transform rideTransform = ridingObject.transform;
					Vector3 rideTransPos = rideTransform.position;
					rideTransPos.x = transform.position.x;
					rideTransform.position = rideTransPos;
					Vector3 newPos = transform.position;
					newPos.y = rideLockPoint.position.y + riderOffset.y;
					transform.position = newPos;
					body.gravityScale = 0;
					// Returning here skips the glide and Flap branches while riding.
					return;
				}
				// Before latching, the player is drawn toward the seat at 50 units per second and
				// latches once within 0.125 of it.
				transform.position = Vector3.MoveTowards(transform.position, rideLockPoint.position + riderOffset, 50 * Time.deltaTime);
				body.gravityScale = 0;
				if (Mathf.Abs(Vector3.Distance(transform.position, rideLockPoint.position + riderOffset)) <= 0.125f) {
					latchedOntoObject = true;
				}
				return;
			} else {
				if (hangGliding || shmupMode) {
					Vector2 yVelocity = body.velocity;
					flapScript.enabled = false;
					body.gravityScale = 0;
					float cameraMaxY = CameraController.instance.cameraBounds.yMax - 1;
					float cameraMinY = CameraController.instance.cameraBounds.yMin + 1;
					// Shmup mode aims for three quarters of topSpeed times the stick; gliding aims
					// for 10 times the stick minus 2.5, so a glider sinks at 2.5 with the stick
					// centred.
					yVelocity.y = Mathf.MoveTowards(yVelocity.y, verticalInput * (shmupMode ? topSpeed * 0.75f : 10) - (shmupMode ? 0 : 2.5f), (shmupMode ? acceleration : 15) * Time.deltaTime);
					// Within one unit of the camera's top or bottom, outward vertical speed is cut
					// and the position is clamped.
					if (transform.position.y >= cameraMaxY) {
						yVelocity.y = Mathf.Min(yVelocity.y, 0);
					}
					if (transform.position.y <= cameraMinY) {
						yVelocity.y = Mathf.Max(yVelocity.y, 0);
					}
					body.velocity = yVelocity;
					Vector3 newPos = transform.position;
					newPos.y = Mathf.Clamp(newPos.y, cameraMinY, cameraMaxY);
					transform.position = newPos;
				} else {
					flapScript.enabled = true;
					latchedOntoObject = false;
				}
			}
		}
	}

	/// <summary>
	/// Casts three rays 1.75 upward from the left edge, centre and right edge of the current
	/// hitbox, on the Default layer only; a hit from any of them counts as a ceiling.
	/// </summary>
	public bool UnderCeiling()
    {
		bool underCeiling = false;
		for (int i = -1; i <= 1; i++) {
			Vector2 start = (Vector2)transform.position + hitBox.offset;
			start += (i * (hitBox.size.x / 2 + hitBox.edgeRadius)) * (Vector2)transform.right;
			RaycastHit2D ray = Physics2D.Raycast(start, transform.up, 1.75f, 1 << LayerMask.NameToLayer("Default"));
			Debug.DrawLine(start, start + (Vector2)transform.up * 1.75f, Color.yellow);
			if (ray.collider != null) {
				underCeiling = true;
			}
		}
		return underCeiling;
	}

	/// <summary>
	/// Clamps the player 0.25 inside the camera's horizontal bounds and removes velocity into the
	/// edge; a mount's xMinPos can raise the left bound.
	/// </summary>
	void FixedUpdate() {
		if (Time.timeSinceLevelLoad > 0.3f) {
			Vector3 pos = transform.position;
			Rect cameraBounds = scrollScript.cameraBounds;
			float boundOffset = 0.25f;
			if (ridingObject != null) {
				Mount ridingScript = ridingObject.GetComponent<Mount>();
				cameraBounds.xMin = Mathf.Max(ridingScript.xMinPos, cameraBounds.xMin);
			}
			pos.x = Mathf.Clamp(pos.x, cameraBounds.xMin + boundOffset, cameraBounds.xMax - boundOffset);
			transform.position = pos;
			if (transform.position.x <= cameraBounds.xMin + boundOffset) {
				body.velocity = new Vector2(Mathf.Max(body.velocity.x, 0), body.velocity.y);
			} else if (transform.position.x >= cameraBounds.xMax - boundOffset) {
				body.velocity = new Vector2(Mathf.Min(body.velocity.x, 0), body.velocity.y);
			}
		}
	}

	bool fixedDash;

	/// <summary>
	/// Dash moves the body directly with gravity off until dashLength passes, a wall is hit or
	/// dashing turns false. It spends stamina outside frenzy mode and grants invincibility for the
	/// dash.
	/// </summary>
	IEnumerator Dash() {
		if (ridingObject != null || hangGliding || shmupMode) {
			yield break;
		}
		dashing = true;
		anim.SetBool("Dashing", true);
		dashParticles.Stop();
		dashParticles.Play();
		if (!GameControl.frenzyMode) {
			UIBar.stamina.CurrentValue -= staminaUse;
			UIBar.stamina.GetComponent<PerlinShake>().intensity = 0.5f;
			UIBar.staminaDontWait = false;
		}
		PlayerDamage damage = GetComponentInChildren<PlayerDamage>();
		// Invincibility lasts at least the dash length plus 0.01 seconds, and any longer value
		// already set is kept.
		damage.invincible = Mathf.Max(dashLength + 0.01f, damage.invincible);
		sounds.Stop();
		sounds.pitch = Random.Range(0.8f, 1.2f);
		sounds.clip = dashSound;
		sounds.Play();
		bool hitWall = false;

		float startTime = Time.time;
		int dashDir = dir;
		while (Time.time < startTime + dashLength && dashing) {
			transform.parent = null;
			// Held stick direction overrides facing for movement, wall checks and the exit.
			dashDir = (ReadControls.control.x == 0) ? dir : (int) ReadControls.control.x;
			body.gravityScale = 0;
			body.MovePosition(body.position + Vector2.right * dashSpeed * dashDir * Time.deltaTime);
			// A wall ends the dash early and removes the invincibility at once.
			if (CheckForWall(dashDir)) {
				hitWall = true;
				damage.invincible = 0;
				sounds.Stop();
				sounds.clip = wallHitSound;
				sounds.pitch = Random.Range(0.9f, 1.1f);
				sounds.Play();
				break;
			}
			yield return null;
		}

		body.gravityScale = defaultGravityScale;
		if (dashing) {
			if (!hitWall) {
				// A full-length dash leaves the player moving at topSpeed in the dash direction.
				body.velocity = Vector2.right * dashDir * topSpeed;
			} else {
				// Bounces back at 7 against the dash direction and up at 3.
				body.velocity = -Vector2.right * dashDir * 7 + Vector2.up * 3;
			}
		}

		anim.SetBool("Dashing", false);
		// dashing stays true through the cooldown, so a new dash cannot start until the cooldown
		// ends.
		yield return new WaitForSeconds(dashWaitTime);
		dashing = false;
		// The recharge sound waits until stamina is above zero again.
		while (UIBar.stamina.CurrentValue <= 0) {
			yield return null;
		}
		sounds.PlayOneShot(dashRechargeSound);
	}

	/// <summary>
	/// Casts horizontal rays of length 0.9 against the walls mask; the loop runs for -0.6, 0.4 and
	/// 1.4, so the rays start 0.54 above, 0.36 below and 1.26 below the position.
	/// </summary>
	private bool CheckForWall(int raycastDir) {
		bool hitWall = false;
		float rayLength = 0.9f;
		for (float height = -0.6f; height < 2.4f; height++) {
			RaycastHit2D check = Physics2D.Raycast(transform.position + -Vector3.up * (height * rayLength), Vector2.right * raycastDir * 0.6f, rayLength, walls);
			Debug.DrawLine(transform.position + -Vector3.up * (height * rayLength), transform.position + -Vector3.up * (height * rayLength) + Vector3.right * raycastDir * 0.55f, Color.green);
			if (check.collider != null) {
				hitWall = true;
				break;
			}
		}
		return hitWall;
	}

	/// <summary>
	/// The space hopper collider is switched off even when nothing is being ridden.
	/// </summary>
	public void Dismount() {
		spaceHopperCollider.SetActive(false);
		if (ridingObject == null && !hangGliding) {
			return;
		}
		if (ridingObject != null) {
			Mount dismounted = ridingObject.GetComponent<Mount>();
			if (dismounted != null) {
				body.velocity = dismounted.dismountVelocity;
				dismounted.used = true;
			}
			ridingObject = null;
			rideLockPoint = null;
			latchedOntoObject = false;
			// Some mounts grant a full recovery period of invincibility after dismounting.
			if (dismounted != null && dismounted.invincibleAfterDismount) {
				PlayerDamage damage = GetComponentInChildren<PlayerDamage>();
				damage.invincible = damage.recoveryTime;
			}
		}
		if (hangGliding) {
			hangGliding = false;
			transform.rotation = Quaternion.identity;
			Glider.StopGlide();
		}
	}
}
