/*
 * Moves a fired projectile along its facing direction and removes it when its lifetime runs out,
 * when it leaves the camera view, or when it hits something that is not an enemy. Awake caches
 * components, OnEnable hides the sprite briefly, and Start adds the launch velocity. Update
 * enforces lifetime, offscreen culling, the end-of-life fade and a minimum speed. Every removal
 * goes through DestroyBullet, which does nothing while piercing is set, so the timed and offscreen
 * paths clear piercing first. Piercing bullets report enemy trigger contacts by sending
 * HitByBullet upwards instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    //Public fields
    public float movementSpeed;
    /// <summary>
    /// Counted down by Update each frame; the bullet is destroyed when it reaches zero.
    /// </summary>
    public float lifeTime = 0.5f;
    public bool fade;
    public ParticleSystem particles;
    public GameObject explosionObjet;
    public Transform explosionPosition;
    public bool homing;
    public bool piercing;
    //Non-public fields
    private Rigidbody2D body;
    private SpriteRenderer render;
    private CameraController camController;
    private Collider2D coll;
    private bool exploded;


    //Functions

    private void Awake() {
        body = GetComponent<Rigidbody2D>();
        render = GetComponentInChildren<SpriteRenderer>();
        camController = Camera.main.GetComponent<CameraController>();
        coll = GetComponent<Collider2D>();
    }

    private void OnEnable() {
        StartCoroutine(MakeVisible());
    }

    private void Start() {
        // Adding rather than assigning keeps any velocity the body already has for the first
        // frame; Update overrides it later if speed drops or homing is on.
        body.velocity += (Vector2)transform.right * movementSpeed;
    }

    private void Update() {
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0f) {
            // Clearing piercing is required because DestroyBullet does nothing while it is true.
            piercing = false;
            DestroyBullet();
        }
        // Outside shmup mode the bullet is culled when it leaves the camera bounds in any
        // direction; in shmup mode it is culled only when it passes the right edge.
        if (!PlayerMovement.instance.shmupMode) {
            //Destroy if offscreen
            if (!camController.cameraBounds.Contains(transform.position)) {
                piercing = false;
                DestroyBullet(); //Destroy if offscreen
            }
        } else {
            if (transform.position.x >= camController.cameraBounds.max.x) {
                piercing = false;
                DestroyBullet(); //Destroy if offscreen
            }
        }

        if (fade) {
            // With fade on, alpha is lifeTime * 7.5 over the last 0.15 s: about 1.1 at 0.15 s
            // left, 0.75 at 0.1 s, and 0 at death.
            if (lifeTime <= 0.15f) {
                render.color = new Color(render.color.r, render.color.g, render.color.b, lifeTime * 7.5f);
            }
        }

        Vector2 intendedVelocity = (Vector2)transform.right * movementSpeed;
        // Velocity is reset to full speed along transform.right whenever it falls below that
        // speed, and on every frame when homing, so a homing bullet follows its current rotation.
        if (body.velocity.magnitude < intendedVelocity.magnitude || homing) {
            body.velocity = (Vector2)transform.right * movementSpeed;
        }
    }

    private void FixedUpdate() {
        // While the camera autoscrolls (after 1.5 s of level time, and only if the player follows
        // autoscroll), the bullet is shifted right by the scroll speed each physics step.
        if (Time.timeSinceLevelLoad > 1.5f && CameraController.state == CameraController.CameraState.autoScroll && Scrolling.playerFollowsAutoscroll) { //Progress through world while autoscrolling
            transform.position += Vector3.right * Scrolling.autoscrollSpeed;
        }
    }

    private void OnCollisionStay2D(Collision2D collision) {
        // Contact with an object outside the Enemies layer destroys the bullet with an explosion;
        // otherwise it is destroyed only if the object has no Enemy component.
        if (!piercing) {
            if (collision.enabled && collision.gameObject.layer != LayerMask.NameToLayer("Enemies")) {
                DestroyBullet(true);
            } else if (collision.gameObject.GetComponent<Enemy>() == null) {
                DestroyBullet(true);
            }
        }
    }

    public void DestroyBullet(bool explosion = false) {
        if (!piercing) {
            if (particles != null) {
                // The particle system is detached and its emission stopped so existing particles
                // can finish over 0.8 s after the bullet is gone.
                particles.transform.parent = null;
                var emission = particles.emission;
                emission.enabled = false;
                Destroy(particles.gameObject, 0.8f);
            }
            Destroy(gameObject);
            // exploded keeps a second call before the object is actually removed from spawning
            // another explosion.
            if (explosion && !exploded) {
                if (explosionObjet != null) {
                    Instantiate(explosionObjet, explosionPosition.position, Quaternion.identity);
                }
                exploded = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Only piercing bullets damage enemies through triggers; the bullet's own collider is
        // passed so the receiver can identify it.
        if (piercing && other.enabled && other.gameObject.layer == LayerMask.NameToLayer("Enemies")) {
            other.SendMessageUpwards("HitByBullet", coll, SendMessageOptions.DontRequireReceiver);
        }
    }

    private IEnumerator MakeVisible() {
        // Hiding the renderer for 0.02 s after enable keeps the sprite from appearing during its
        // first frames.
        render.enabled = false;
        yield return new WaitForSeconds(0.02f);
        render.enabled = true;
    }

}
