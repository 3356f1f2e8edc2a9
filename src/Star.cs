/*
 * Health pickup that pops out with a random velocity, briefly ignores the player's collider, and
 * is collected on contact. Collection plays a sound whose pitch climbs across quick successive
 * pickups, then parents the star to the camera and flies it to a fixed point near the health bar.
 * There it adds health if the bar is not full. Uncollected stars blink during their last half
 * second and are removed once their lifetime passes. Removal detaches the particle system so its
 * particles can finish.
 */
using System;
using UnityEngine;

public class Star : MonoBehaviour
{
    //Public fields
    public int healthUnits = 1;
    public AudioClip pickupSound;
    public AudioClip healthUpSound;
    public float pitchIncrease;
    public float maxPitch;
    public float resetTime;
    public float lifetime;
    public bool followAutoScroll = true;

    //Non-public fields
    private AudioSource sounds;
    /// <summary>
    /// soundPitch and lastPickup are static and shared by all stars, so a chain of pickups keeps
    /// rising in pitch.
    /// </summary>
    private static float soundPitch;
    private static float lastPickup;
    private Collider2D hitbox;
    private bool collected;
    private SpriteRenderer render;
    private bool brighten;
    private float timeCreated;
    private bool flashing;
    private bool visible;
    private bool ignoringCollision;
    private ParticleSystem particles;
    private PlayerMovement movementScript;

	private void Awake() {
        sounds = GetComponent<AudioSource>();
        hitbox = GetComponent<Collider2D>();
        render = GetComponent<SpriteRenderer>();
        particles = GetComponentInChildren<ParticleSystem>();
        // Any newly created star resets the shared pitch to 1.
        soundPitch = 1f;

		movementScript = FindObjectOfType<PlayerMovement>();
    }

    private void OnEnable() {
		if (!movementScript.shmupMode) {
			// Outside shmup mode the star is launched upward at 8 to 20 with a small sideways
			// spread. In shmup mode it floats under near-zero gravity and its position is jittered
			// by up to 1.5 units.
			GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-4f, 4f), UnityEngine.Random.Range(8f, 20f));
		} else {
			GetComponent<Rigidbody2D>().gravityScale = 0.0125f;
			GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-1f, 0.5f), UnityEngine.Random.Range(0.5f, 1f));
			transform.position += new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-1.5f, 1.5f), 0);
		}

        timeCreated = Time.time;
        // The player's collider is ignored at spawn so the star is not collected immediately;
        // Update re-enables the collision after 0.33 s.
        Physics2D.IgnoreCollision(Player.instance.GetComponent<Collider2D>(), hitbox);
        ignoringCollision = true;
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "Player" && Player.instance.state != Player.State.Dead) {
            // Pitch resets after resetTime seconds without a pickup; otherwise it climbs by
            // pitchIncrease up to maxPitch, for example 1.0, 1.1, 1.2 with an increment of 0.1.
            if (Time.time - lastPickup > resetTime) {
                soundPitch = 1f;
            }
            sounds.pitch = soundPitch;
            sounds.PlayOneShot(pickupSound);
            soundPitch = Mathf.Min(soundPitch + pitchIncrease, maxPitch);
            lastPickup = Time.time;
            // Disabling the hitbox and removing the rigidbody stops further pickups and physics,
            // so Update can move the star directly.
            hitbox.enabled = false;
            collected = true;
            Destroy(GetComponent<Rigidbody2D>());

            // Parenting to the camera and moving to the UI sorting layer keep the star in view and
            // drawn on top while it flies.
            transform.parent = Camera.main.transform;
            render.sortingLayerName = "UI";
            render.sortingOrder = 999;
            StopParticles();
        }
    }

    private void Update() {
        if (ignoringCollision && Time.time - timeCreated > 0.33f) {
            Physics2D.IgnoreCollision(Player.instance.GetComponent<Collider2D>(), hitbox, false);
            ignoringCollision = false;
        }
        if (collected) {
            render.color = Color.grey;
            // The target is 8.25 left of and 6.5 above the camera center; MoveTowards lands
            // exactly on it, which the equality check below relies on.
            Vector3 targetPosition = (Vector2)Camera.main.transform.position + new Vector2(-8.25f, 6.5f);
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, 40f * Time.deltaTime);
            if (transform.position == targetPosition) {
                // Health rises only while the bar is below barSize; at full health the bar just
                // shakes lightly.
                if (UIBar.health.CurrentValue < UIBar.health.barSize) {
                    UIBar.health.CurrentValue += healthUnits;
                    UIBar.health.GetComponent<PerlinShake>().intensity = 0.5f;
                    GeneralAudio.Play(healthUpSound);
                } else {
                    UIBar.health.GetComponent<PerlinShake>().intensity = 0.15f;
                }
                DestroyMe();
            }
        } else {
            render.color = brighten ? Color.white : Color.grey;
            // Uncollected stars alternate between white and grey every 0.0625 s.
            brighten = Time.time % 0.125f >= 0.0625f;
        }

        // In the last half second of lifetime the star blinks every 0.1 s before being removed;
        // a collected star is removed when it reaches the health bar instead.
        if (!collected && Time.time - timeCreated >= lifetime) {
            DestroyMe();
        } else if (Time.time - timeCreated >= lifetime - 0.5f) {
            flashing = true;
        }

        if (flashing) {
            // Blinking hides the star during the first 0.05 s of each 0.1 s; the color set earlier
            // in the frame restores it otherwise.
            visible = Time.time % 0.1f >= 0.05f;
            render.color = visible ? render.color : Color.clear;
        }
    }

    private void DestroyMe() {
        particles.transform.parent = null;
        var emission = particles.emission;
        emission.enabled = false;
        Destroy(gameObject);
        Destroy(particles.gameObject, 0.8f);
    }

    private void StopParticles() {
        var emission = particles.emission;
        emission.enabled = false;
    }

    private void FixedUpdate() {
        // Only unparented stars follow the autoscroll, moving at 0.75 of the scroll speed;
        // collected stars move with the camera instead.
        if (transform.parent == null && followAutoScroll && Time.timeSinceLevelLoad > 1.5f && CameraController.state == CameraController.CameraState.autoScroll && Scrolling.playerFollowsAutoscroll) {
            transform.position += Vector3.right * Scrolling.autoscrollSpeed * 0.75f;
        }
    }
}
