/*
 * Runs a jumping boss from one coroutine that loops for good. Each jump crouches until StartJump
 * is called, launches upward, checks for ground with a short raycast, then lands with shake and
 * sound. Update supplies horizontal speed only while airborne, picks the next direction on the
 * ground and faces the player. The first landing plays the intro dialogue and turns on the
 * spawner; each later landing waits a random time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Billy : MonoBehaviour {
    public int numberOfJumps;
    public float minTimeBetweenJumps;
    public float maxTimeBetweenJumps;
    public float jumpStrength;
    public float xSpeed;

    private Animator anim;
    private Rigidbody2D body;

    private int dir = -1;
    private bool crouching;
    private bool jumping;

    public AudioSource sounds;
    public AudioClip landSound;

    public LayerMask groundLayer;

    public DialogueController.Dialogue[] introScene;
    public GameObject spawner;

    public float xMin;
    public float xMax;

    private bool doneCutscene;

    private void Awake() {
        anim = GetComponent<Animator>();
        body = GetComponent<Rigidbody2D>();
        // Kept off until the intro dialogue has played.
        spawner.SetActive(false);
    }

    private void Start() {
        StartCoroutine(BillyBoss());
    }

    private void Update() {
        // Horizontal speed applies only while jumping, so the boss stands still between jumps.
        body.velocity = new Vector2(jumping ? xSpeed * dir : 0, body.velocity.y);

        if (!jumping) {
            // Direction is picked on the ground: right when the player is more than 8 units right
            // or the boss is within 0.5 of xMin, left in the mirrored case, otherwise unchanged.
            // The right test wins when both hold.
            if (Player.instance.transform.position.x > transform.position.x + 8 || transform.position.x <= xMin + 0.5f) {
                dir = 1;
            } else if (Player.instance.transform.position.x < transform.position.x - 8 || transform.position.x >= xMax - 0.5f) {
                dir = -1;
            }
        }

        Vector3 rot = transform.eulerAngles;
        // Turned 180 degrees about y when the player is to the right.
        rot.y = Player.instance.transform.position.x > transform.position.x ? 180 : 0;
        transform.eulerAngles = rot;

        // The x clamp starts only after the intro, so the first jump is not limited to xMin..xMax.
        if (doneCutscene) {
            Vector3 pos = transform.position;
            pos.x = Mathf.Clamp(pos.x, xMin, xMax);
            transform.position = pos;
        }
    }

    private IEnumerator BillyBoss() {
        Player.instance.state = Player.State.Cutscene;

        while (true) {
            // numberOfJumps must be at least 1; with zero, the outer loop spins without ever
            // yielding.
            for (int i = 0; i < numberOfJumps; i++) {
                anim.SetTrigger("Jump");
                crouching = true;
                // Waits until StartJump clears crouching.
                while (crouching) {
					yield return null;
				}

                body.velocity = new Vector2(body.velocity.x, jumpStrength);
                jumping = true;

                bool grounded = false;
                bool falling = false;

                while (!grounded) {
                    yield return null;
                    // Ground only counts while not rising. The ray starts 5 units below the pivot,
                    // reaches 0.5 further, and ignores trigger colliders.
                    if (body.velocity.y < 0.1f) {
                        RaycastHit2D hit = Physics2D.Raycast(transform.position + -Vector3.up * 5, -Vector3.up, 0.5f, groundLayer);
                        if (hit.collider != null && !hit.collider.isTrigger) {
                            grounded = true;
                        }
                    }
                    // Fall plays once, as soon as upward speed drops under 4.
                    if (body.velocity.y < 4 && !falling) {
                        anim.SetTrigger("Fall");
                        falling = true;
                    }
                }

                anim.SetTrigger("Land");
                jumping = false;
                ScreenShake.preset = ScreenShake.Presets.BigStomp;
                sounds.PlayOneShot(landSound);

                if (!doneCutscene) {
                    yield return new WaitForSeconds(1f);
                    yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(introScene, 0.5f));
                    Player.instance.state = Player.State.Normal;
                    yield return new WaitForSeconds(1);
                    doneCutscene = true;
                    spawner.SetActive(true);
                } else {
                    yield return new WaitForSeconds(Random.Range(minTimeBetweenJumps, maxTimeBetweenJumps));
                }
            }
        }
    }

    public void StartJump() {
        crouching = false;
    }
}
