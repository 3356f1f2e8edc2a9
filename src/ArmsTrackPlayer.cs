/*
 * Drives one boss arm in its parent's local space. A coroutine started in Start runs every frame:
 * it slides the arm along x toward the player while the player is inside the allowed range, bobs
 * it on a curve, and launches SmashDown when the player is close. SmashDown winds up, drops to
 * groundHeight, shakes the screen and rises again. While it runs, the smashing flag keeps
 * TrackPlayer from changing y. Banzeye toggles active, calls Smash and ClawsToBack, and reads
 * smashing and startLocal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArmsTrackPlayer : MonoBehaviour {
    public float trackSpeed;
    public bool tracking;
    private Transform player;
    /// <summary>
    /// Resting local position taken in Start; the arm drifts back here when not tracking, and
    /// LiftMask uses it as the arm's home.
    /// </summary>
    [HideInInspector] public Vector2 startLocal;
    public float minXLocal;
    public float maxXLocal;

    public float vSpeed;
    public float vAttackDistance;
    public float recoveryTime;
    public float groundHeight;
    private float actualGroundHeight;
    public AnimationCurve staticCurveY;
    public float curveYAmount;
    public float curveYSpeed;

    public AudioClip moveSound;
    public AudioClip smashSound;
    private AudioSource sounds;
    public bool active;
    public Enemy enemyScript;

    public SpriteRenderer clawSprite;
    public SpriteRenderer armSprite;
    private int clawSort;

    [HideInInspector] public bool smashing;

    private void Start() {
        player = Player.instance.transform;
        startLocal = transform.localPosition;
        sounds = GetComponent<AudioSource>();
        actualGroundHeight = transform.parent.position.y + groundHeight;
        clawSort = clawSprite.sortingOrder;

        StartCoroutine(TrackPlayer());
    }

    private IEnumerator TrackPlayer() {
        while (true) {
            Vector3 pos = transform.localPosition;
            if (!enemyScript.bossDying) {
                if (active) {
                    Vector3 playerPos = transform.parent.InverseTransformPoint(player.position);
                    // Player position in the parent's space; tracking holds only while it lies
                    // strictly between minXLocal and maxXLocal.
                    tracking = playerPos.x > minXLocal && playerPos.x < maxXLocal;
                    if (tracking) {
                        pos.x = Mathf.MoveTowards(pos.x, playerPos.x, trackSpeed * Time.deltaTime);
                    } else {
                        pos.x = Mathf.MoveTowards(pos.x, startLocal.x, trackSpeed * Time.deltaTime);
                    }
                    // Pulls x back toward the allowed range at trackSpeed instead of snapping, so
                    // an arm outside the range glides back in.
                    pos.x = Mathf.MoveTowards(pos.x, Mathf.Clamp(pos.x, minXLocal, maxXLocal), trackSpeed * Time.deltaTime);

                    // While smashing, y is left to SmashDown, but x still follows the player
                    // because pos is re-read from the transform each frame.
                    if (!smashing) {
                        // Bob target: the curve is sampled at time times curveYSpeed and scaled by
                        // curveYAmount, and y eases toward it at vSpeed.
                        float yPos = startLocal.y + staticCurveY.Evaluate(Time.time * curveYSpeed) * curveYAmount;
                        pos.y = Mathf.MoveTowards(pos.y, yPos, vSpeed * Time.deltaTime);
                    }

                    // Measured against the position from before this frame's move, since pos is
                    // only written at the end of the loop.
                    float distX = Mathf.Abs(playerPos.x - transform.localPosition.x);
                    if (!smashing && distX < vAttackDistance && Player.instance.state != Player.State.Cutscene) {
                        StartCoroutine(SmashDown());
                    }
                } else {
                    if (!smashing) {
                        float yPos = startLocal.y + staticCurveY.Evaluate(Time.time * curveYSpeed) * curveYAmount;
                        pos.y = Mathf.MoveTowards(pos.y, yPos, vSpeed * Time.deltaTime);
                        pos.x = Mathf.MoveTowards(pos.x, startLocal.x, trackSpeed * Time.deltaTime);
                    }
                }
            } else {
                // Death pose: a fast bob, inverted by the negative amount, while the arm drifts
                // home; these values replace the inspector values for good.
                vSpeed = 50;
                curveYAmount = -2;
                curveYSpeed = 25;
                float yPos = startLocal.y + staticCurveY.Evaluate(Time.time * curveYSpeed) * curveYAmount;
                pos.y = Mathf.MoveTowards(pos.y, yPos, vSpeed * Time.deltaTime);
                pos.x = Mathf.MoveTowards(pos.x, startLocal.x, trackSpeed * Time.deltaTime);
                transform.localPosition = pos;
            }
            transform.localPosition = pos;
            yield return null;
        }
    }

    private IEnumerator SmashDown() {
        smashing = true;
        tracking = false;

        sounds.PlayOneShot(moveSound);

        float startTime = Time.time;
        // Wind-up lasts 1.1 s of random jitter; the vertical range of -1 to 2.5 averages +0.75, so
        // the arm drifts upward as it shakes.
        while (Time.time - startTime < 1.1f) {
            transform.localPosition += Vector3.up * Random.Range(-1f, 2.5f) * Time.deltaTime;
            transform.localPosition += Vector3.right * Random.Range(-12f, 12f) * Time.deltaTime;
            yield return null;

            // A cutscene cuts the wind-up short and goes straight to the drop; a dying boss
            // abandons the smash.
            if (Time.time > startTime + 1.1f || Player.instance.state == Player.State.Cutscene) {
                break;
            }

            if (enemyScript.bossDying) {
                yield break;
            }
        }


        Vector3 targetPos = transform.localPosition;
        // Drops straight down: x stays where the wind-up left it, and groundHeight is in the same
        // local space as the arm's position.
        targetPos.y = groundHeight;

        startTime = Time.time;
        // Falls at 40 units/s for at most 1 s; with groundHeight 5 units below, the drop takes
        // about 0.125 s.
        while (transform.localPosition.y > groundHeight) {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 40 * Time.deltaTime);
            yield return null;

            if (Time.time > startTime + 1f || Player.instance.state == Player.State.Cutscene) {
                break;
            }

            if (enemyScript.bossDying) {
                yield break;
            }
        }

        // Impact: sound, stomp shake, then a 0.05 s hold on the ground.
        sounds.PlayOneShot(smashSound);
        ScreenShake.preset = ScreenShake.Presets.Stomp;
        yield return new WaitForSeconds(0.05f);

        targetPos.y = startLocal.y;
        startTime = Time.time;
        // Rises back to the resting height at 8 units/s for at most 2 s. Only then do smashing and
        // tracking reset, which lets TrackPlayer start another smash.
        while (transform.localPosition.y < targetPos.y) {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 8 * Time.deltaTime);
            yield return null;

            if (Time.time > startTime + 2f) {
                break;
            }

            if (enemyScript.bossDying) {
                yield break;
            }
        }

        smashing = false;
        tracking = true;
    }

    public void Smash() {
        // A second call during a smash does not start an overlapping SmashDown.
        if (!smashing) {
            StartCoroutine(SmashDown());
        }
    }

    public void ClawsToBack(bool toBack = true) {
        // true places the claw one sorting step above the arm; false restores the order saved in
        // Start.
        clawSprite.sortingOrder = toBack ? armSprite.sortingOrder + 1 : clawSort;
    }
}
