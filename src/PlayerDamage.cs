/*
 * Handles player damage, death and health drain. Contact triggers store pending damage and apply
 * knockback, then Update applies that damage once with armor reduction. Update also counts down
 * invincibility, kills the player at zero health and drains health in frenzy mode. On difficulty
 * level 2 it nudges the shared difficulty scale up or down, and KillPlayer restarts the scene
 * after three seconds.
 */
using UnityEngine;
using System.Collections;

public class PlayerDamage : MonoBehaviour {

	public Vector2 knockbackStrength;
	public float recoveryTime;
	public Rigidbody2D body;

	[HideInInspector]
	public float invincible;

	private FlickerSprite spriteFlicker;

	public AudioClip hitSound;
	public AudioClip dropSound;
	public AudioClip warningSound;
	private AudioSource sounds;

	public GameObject deathEffect;
	public GameObject ghost;
	public Grunts grunts;

	private BoxCollider2D theCollider;
	private BoxCollider2D parentCollider;

	public int armor;

	public ParticleSystem buttSmoke;
	private float buttSmokeTime;
	private bool smokinButt;

	private float lastFrenzyHealthDrop;
	private float lastAlertSound;

	private PlayerMovement movementScript;

	private float timeWithoutDamage;
	private float timeStruggling;
	/// <summary>
	/// Static, so the five-minute difficulty timer carries over when the scene restarts.
	/// </summary>
	private static float lastDeathMod;

	private void Awake() {
		spriteFlicker = transform.parent.GetComponent<FlickerSprite>();
		theCollider = GetComponent<BoxCollider2D>();
		parentCollider = transform.parent.GetComponent<BoxCollider2D>();
		sounds = transform.parent.GetComponent<AudioSource>();
		movementScript = transform.parent.GetComponent<PlayerMovement>();
	}

	/// <summary>
	/// Damage stored by the trigger callback and applied by the next Update; zero means nothing is
	/// pending.
	/// </summary>
	private float damageTaken;

	void OnTriggerStay2D(Collider2D coll) {
		// DashThru objects knock the player back even during invincibility, but they only store
		// damage when the player is not invincible.
		if (((coll.gameObject.tag == "Enemy") && invincible <= Mathf.Epsilon) || coll.gameObject.tag == "DashThru") {
			if (invincible <= Mathf.Epsilon) {
				DamageToPlayer damageScript = coll.GetComponent<DamageToPlayer>();
				damageTaken = damageScript != null ? damageScript.damageAmount : 6;
			}
			Vector2 direction = coll.transform.position - transform.position;
			direction.Normalize();
			// Horizontal knockback points away from the object, while the vertical part is the
			// fixed y strength whatever the direction.
			body.velocity = new Vector2(knockbackStrength.x * -direction.x, knockbackStrength.y);
			coll.gameObject.SendMessage("HitPlayer", SendMessageOptions.DontRequireReceiver);
		}
	}

	void Update() {
		if (damageTaken != 0) {
			// Every 20 armor removes one point, rounded, but at least 1 damage gets through; e.g.
			// 6 damage with armor 60 becomes 3.
			damageTaken = Mathf.Max(1, damageTaken - Mathf.RoundToInt(armor / 20f));
			TakeDamage(damageTaken);
			damageTaken = 0;
		}
		invincible = Mathf.Max(invincible - Time.deltaTime, 0);
		if (invincible <= 0.125f && spriteFlicker.flickering) {
			spriteFlicker.SetFlicker(false);
		}
		if (UIBar.health.CurrentValue <= 0) {
			KillPlayer();
		}
		// The trigger collider copies the parent's box each frame, so it follows the crouch hitbox
		// swaps.
		theCollider.size = parentCollider.size;
		theCollider.offset = parentCollider.offset;
		if (smokinButt && Time.time - buttSmokeTime > 2) {
			ParticleSystem.EmissionModule emit = buttSmoke.emission;
			emit.enabled = false;
			smokinButt = false;
		}
		if (GameControl.frenzyMode && movementScript.ridingObject == null && !movementScript.hangGliding && Player.instance.state == Player.State.Normal && !Enemy.aBossIsDying) {
			// Frenzy drain removes one health per period, slower with more armor and three times
			// slower in shmup mode; e.g. armor 50 gives 2.1 s, or 6.3 s in shmup mode.
			float dropPeriod = 1.1f + armor / 50f;
			if (PlayerMovement.instance.shmupMode) {
				dropPeriod *= 3;
			}
			if (!Timer.pauseTimer && Time.time - lastFrenzyHealthDrop > dropPeriod) {
				UIBar.health.CurrentValue -= 1;
				UIBar.health.GetComponent<PerlinShake>().intensity = 0.25f;
				lastFrenzyHealthDrop = Time.time;
				sounds.PlayOneShot(dropSound);
			}
			// The warning beep speeds up as health falls: at 6 health it repeats every 0.34 s, at
			// 1 health every 0.14 s.
			if (UIBar.health.CurrentValue <= 6 && !Timer.pauseTimer && Time.time - lastAlertSound > 0.1f + 0.04f * UIBar.health.CurrentValue) {
				GeneralAudio.Play(warningSound);
				UIBar.health.GetComponent<PerlinShake>().intensity = 0.75f;
				lastAlertSound = Time.time;
			}
		}

		if (Difficulty.difficultyLevel == 2) {
			if (Player.instance.state == Player.State.Normal) {
				if (UIBar.health.CurrentValue > UIBar.health.barSize * 0.5f) {
					// Above half health this fills at twice the armor fraction per second; e.g.
					// armor 50 reaches 60 after a minute and raises the scale by 0.1.
					timeWithoutDamage += Time.deltaTime * 2 * (armor * 0.01f);
				} else {
					timeWithoutDamage = 0;
				}
				if (timeWithoutDamage >= 60) {
					Difficulty.DifficultyScale += 0.1f;
					timeWithoutDamage = 0;
				}
				// Thirty seconds of normal play with armor below 10 lowers the scale by 0.1.
				if (armor < 10) {
					timeStruggling += Time.deltaTime;
				} else {
					timeStruggling = 0;	
				}
				if (timeStruggling >= 30) {
					Difficulty.DifficultyScale -= 0.1f;
					timeStruggling = 0;
				}
			}
			// Five minutes without a death also raise the scale by 0.1.
			if (Time.time - lastDeathMod >= 300) {
				Difficulty.DifficultyScale += 0.1f;
				lastDeathMod = Time.time;
			}
		}
	}

	public void KillPlayer(bool explosion = true) {
		Mount ridingScript = null;
		// Mounts are destroyed on death unless their Mount script sets dontDestroyOnDeath.
		if (movementScript.ridingObject != null) {
			ridingScript = movementScript.ridingObject.GetComponent<Mount>();
			if (ridingScript == null) {
				Destroy(movementScript.ridingObject);
			} else if (!ridingScript.dontDestroyOnDeath) {
				Destroy(movementScript.ridingObject);
			}
		}
		Player.instance.GetComponentInChildren<Animator>().enabled = false;
		if (explosion) {
			Instantiate(deathEffect, transform.position, Quaternion.identity);
		}
		Instantiate(ghost, transform.position, Quaternion.identity);
		ScreenShake.preset = ScreenShake.Presets.Death;
		Player.instance.state = Player.State.Dead;
		StartCoroutine(RestartStage());
		Player.instance.GetComponentInChildren<Footsteps>().enabled = false;
		if (CameraController.state == CameraController.CameraState.autoScroll) {
			CameraController.state = CameraController.CameraState.scrolling;
		}
		if (Difficulty.difficultyLevel == 2) {
			Difficulty.DifficultyScale -= 0.1f;
		}
		lastDeathMod = Time.time;
	}

	public void TakeDamage(float damage = 3, bool lava = false) {
		if (invincible <= Mathf.Epsilon) {
			ScreenShake.preset = ScreenShake.Presets.TakingDamage;
			TimeStop.pauseTime = 0.1f;
			if (Player.instance.state == Player.State.Normal) {
				UIBar.health.GetComponent<PerlinShake>().intensity = 0.5f;
				if (armor > 0) {
					// Armor cost is 20 times the scale, cut down to a multiple of 5; e.g. scale
					// 1.3 gives (int)5.2 * 5 = 25.
					int armorCost = (int)(20 * Difficulty.DifficultyScale / 5) * 5;
					armor = Mathf.Max(0, armor - armorCost);
					ArmorPercent.instance.GetComponent<PerlinShake>().intensity = 1;
				}
				if (!GameControl.frenzyMode) {
					// Levels 0 and 1 clamp to 0.25, level 2 gives 1.25 and level 3 gives 2.25;
					// e.g. 3 damage at level 2 with scale 1 removes RoundToInt(3.75) = 4 health.
					float damageScale = Mathf.Clamp(Difficulty.difficultyLevel - 0.75f, 0.25f, 2.5f);
					UIBar.health.CurrentValue -= Mathf.RoundToInt(damage * damageScale * Difficulty.DifficultyScale);
				} else {
					UIBar.health.CurrentValue -= 1;
				}
				if (UIBar.health.CurrentValue > 0) {
					sounds.pitch = 1;
					sounds.PlayOneShot(hitSound);
					grunts.Yell(lava ? grunts.lava : grunts.ouch);
				}
			}
		}
		// Invincibility and flicker are renewed even when the hit itself was ignored.
		invincible = recoveryTime;
		spriteFlicker.SetFlicker(true);
		// Lava hits turn on the smoke particles, and Update switches them off after two seconds.
		if (lava) {
			ParticleSystem.EmissionModule emit = buttSmoke.emission;
			emit.enabled = true;
			smokinButt = true;
			buttSmokeTime = Time.time;
		}
	}

	public IEnumerator RestartStage() {
		
		yield return new WaitForSeconds(3);
		SceneLoader.RestartScene();
	}
}
