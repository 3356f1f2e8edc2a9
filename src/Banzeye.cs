/*
 * Runs a boss fight from one sequence coroutine started in Start. The fight moves through intro
 * dialogue, arm attacks that pause for scripted scenes as health crosses owMyEyeHP and
 * getMaskAtHP, and a scene where the boss sinks off screen to fetch a mask. It then loops blind
 * wandering with random arm smashes, followed by arm 2 lifting the mask to expose the eye. All
 * walking is made of Step calls driven by FollowPlayer or BlindWalking. stepSpeed and trackSpeed
 * are shared and rescaled between phases, and lookingForMask links GetMask to LookForMask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Banzeye : MonoBehaviour {
    public ArmsTrackPlayer[] arms;
    public DialogueController.Dialogue[] startScene;

    public AudioClip bossMusic;

    public DialogueController.Dialogue[] owMyEyeScene;
    public Enemy enemyScript;
    public int owMyEyeHP;

    public float trackSpeed;
    public float deadZone;
    public float stepSpeed;
    public float stepHeight;
    public AnimationCurve stepCurve;
    public float startHeight;
    public AudioSource sounds;
    public AudioClip stepSound;

    public DialogueController.Dialogue owThatHurt;
    public DialogueController.Dialogue aPonchoMaybe;

    public AudioClip clang;

    public DialogueController.Dialogue[] maskScene;

    public int getMaskAtHP;
    public GameObject mask;
    public Transform head;
    /// <summary>
    /// Mask's local position under the head, saved in GetMask so LiftMask can put it back exactly.
    /// </summary>
    private Vector3 maskPos;
    public AudioClip[] maskOffSounds;
    public AudioClip[] maskOnSounds;

    public Collider2D eyeCollider;

    public Transform leftEdge;
    public Transform rightEdge;

    private bool maskHidden;

    private void Start() {
        startHeight = transform.position.y;
        ActivateArms(false);
        StartCoroutine(BanzeyeSequence());
    }

    private void Update() {
        // From zero health on, the mask sprite is turned off every frame.
        if (enemyScript.health <= 0 && !maskHidden) {
            mask.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// Set while the mask search runs; cleared by LookForMask when its clangs end, or by GetMask on
    /// a skip.
    /// </summary>
    private bool lookingForMask;

    private IEnumerator BanzeyeSequence() {
        // Started before the intro so the boss already walks toward the player during the
        // cutscene; kept so it can be stopped before the mask scene.
        Coroutine following = StartCoroutine(FollowPlayer());

        Player.instance.state = Player.State.Cutscene;
        yield return new WaitForSeconds(2f);

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(startScene, 0.5f));
        Player.instance.state = Player.State.Normal;

        MusicPlayer.instance.Play(bossMusic, true);

        yield return new WaitForSeconds(1f);
        ActivateArms();
        // Polls health each frame; owMyEyeHP must lie above getMaskAtHP, or the second wait below
        // ends at once.
        while (enemyScript.health > owMyEyeHP) {
            yield return null;
        }
        ActivateArms(false);

        Player.instance.state = Player.State.Cutscene;
        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(owMyEyeScene, 0.5f));
        Player.instance.state = Player.State.Normal;
        yield return new WaitForSeconds(0.5f);
        ActivateArms();

        while (enemyScript.health > getMaskAtHP) {
            yield return null;
        }

        // Arms and walking stop so nothing moves while the boss leaves to fetch the mask.
        ActivateArms(false);
        StopCoroutine(following);

        Player.instance.state = Player.State.Cutscene;
        yield return StartCoroutine(DialogueController.instance.PlayDialogue(owThatHurt, true));
        // Started without waiting so this line plays while GetMask runs; it is awaited afterwards
        // so the mask scene cannot begin before it ends.
        Coroutine ponchoLine = StartCoroutine(DialogueController.instance.PlayDialogue(aPonchoMaybe, true));
        yield return StartCoroutine(GetMask());
        yield return ponchoLine;

        // GetMask only returns after lookingForMask is cleared, so this loop normally exits on its
        // first check.
        while (lookingForMask) {
            yield return null;
        }

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(maskScene, 0.5f));
        Player.instance.state = Player.State.Normal;

		yield return new WaitForSeconds(0.5f);

        // stepSpeed is a duration, so dividing it shortens each step while trackSpeed rises. For
        // example, 0.6 s and 10 units/s become 0.4 s and 15 units/s: quicker steps that still
        // cover at most 6 units each.
        stepSpeed /= 1.5f;
        trackSpeed *= 1.5f;
        // Each round is 7.5 s of blind walking with smashes, then a mask lift; health is only
        // checked between rounds.
        while (enemyScript.health > 0) {
            Coroutine blindCo = StartCoroutine(BlindWalking());
            float startTime = Time.time;
            // Every 0.3 s one of arms 0 to 3 is told to Smash, about 25 requests per round.
            // Random.Range with ints excludes 4, so arms needs at least four entries. An arm
            // already smashing ignores the request.
            while (Time.time < startTime + 7.5f && !enemyScript.bossDying) {
                float startTimeB = Time.time;
                while (Time.time - startTimeB < 0.3f) {
                    if (enemyScript.bossDying || Time.time - startTimeB >= 0.3f) {
                        break;
                    }

                    yield return null;
                }

                arms[Random.Range(0,4)].SendMessage("Smash");
            }
            // Speeds go back to their base values for the lift, then are rescaled for the next
            // round.
            StopCoroutine(blindCo);

            stepSpeed *= 1.5f;
            trackSpeed /= 1.5f;
            yield return StartCoroutine(LiftMask());
            stepSpeed /= 1.5f;
            trackSpeed *= 1.5f;
        }
    }

    private void ActivateArms(bool active = true) {
        foreach (ArmsTrackPlayer arm in arms) {
            arm.active = active;
        }
    }

    /// <summary>
    /// Walks in whole Steps. Without the mask it steps toward the player once they are more than
    /// deadZone away. Holding the mask, it keeps its x about 4 units left of the player, within
    /// 0.5. Otherwise it rechecks every 0.25 s, and while the boss is dying it only idles.
    /// </summary>
    private IEnumerator FollowPlayer(bool holdingMask = false) {
        while (true) {
            if (!enemyScript.bossDying) {
                if (!holdingMask && Mathf.Abs(Player.instance.transform.position.x - transform.position.x) > deadZone) {
                    yield return StartCoroutine(Step(Player.instance.transform.position.x));
                } else if (holdingMask && Mathf.Abs(Player.instance.transform.position.x - (transform.position.x + 4)) > 0.5f) {
                    yield return StartCoroutine(Step(Player.instance.transform.position.x - 4));
                } else {
                    yield return new WaitForSeconds(0.25f);
                }
            } else {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Paces past the player: 3 to 7 steps (the int range excludes 8) aimed 8 units left of the
    /// player's current x, then the same to the right. A random 0 to 2 s pause separates each run.
    /// </summary>
    private IEnumerator BlindWalking() {
        int dir = -1;
        while (true) {
            int steps = Random.Range(3, 8);
            for (int i = 0; i < steps; i++) {
                yield return StartCoroutine(Step(Player.instance.transform.position.x + 8 * dir));
            }
            dir = -dir;
            yield return new WaitForSeconds(Random.Range(0f, 2f));
            yield return null;
        }
    }

    /// <summary>
    /// One step lasts stepSpeed seconds. y follows stepCurve over normalized time 0 to 1, scaled by
    /// stepHeight above startHeight. x moves toward xPos at trackSpeed and stays between leftEdge
    /// and rightEdge, so a step covers at most trackSpeed times stepSpeed.
    /// </summary>
    private IEnumerator Step(float xPos) {
        Vector3 newPos = transform.position;
        float startTime = Time.time;
        while (Time.time < startTime + stepSpeed) {
            newPos.y = startHeight + stepCurve.Evaluate((Time.time - startTime) / stepSpeed) * stepHeight;
            newPos.x = Mathf.MoveTowards(newPos.x, xPos, trackSpeed * Time.deltaTime);
            newPos.x = Mathf.Clamp(newPos.x, leftEdge.position.x, rightEdge.position.x);
            transform.position = newPos;
            yield return null;
        }

        // Landing sound at 0.7 volume plus a stomp shake, once per step.
        sounds.PlayOneShot(stepSound, 0.7f);
        ScreenShake.preset = ScreenShake.Presets.Stomp;
    }

    private IEnumerator GetMask() {
        float startWaitTime = Time.time;
        // For the first second, a bPress while DialogueController.currentText is empty skips the
        // sink and puts the boss straight at y -9.
        while (Time.time - startWaitTime < 1) {
            if (DialogueController.currentText == "" && ReadControls.bPress) {
                Vector3 pos = transform.position;
                pos.y = -9;
                transform.position = pos;
                yield return null;
                break;
            }
            yield return null;
        }

        // Claws are reordered while the boss is off screen and restored at the end.
        foreach (ArmsTrackPlayer arm in arms) {
            arm.ClawsToBack(true);
        }

        // Sinks at 18 units/s to y -9; the same skip is honoured once the boss is at least 2 below
        // startHeight.
        while (transform.position.y > -9) {
            transform.position -= Vector3.up * 18 * Time.deltaTime;
            if (DialogueController.currentText == "" && ReadControls.bPress && transform.position.y <= startHeight - 2) {
                Vector3 pos = transform.position;
                pos.y = -9;
                transform.position = pos;
                yield return null;
            }
            yield return null;
        }

        // The mask appears and its head-relative position is stored; the eye stays shielded until
        // LiftMask raises the mask.
        mask.SetActive(true);
        maskPos = mask.transform.localPosition;
        eyeCollider.enabled = false;

        bool skipped = false;
        lookingForMask = true;

        // The clang sequence ends the search on its own after about 3.9 s. A skip after the first
        // second stops it early, and the rise then starts from 2 below startHeight instead of -9.
        Coroutine LookForMaskCo = StartCoroutine(LookForMask());

        startWaitTime = Time.time;
        while (lookingForMask) {
            if (Time.time - startWaitTime > 1 && DialogueController.currentText == "" && ReadControls.bPress) {
                StopCoroutine(LookForMaskCo);
                lookingForMask = false;
                Vector3 pos = transform.position;
                pos.y = startHeight - 2;
                transform.position = pos;
                skipped = true;
            }
            yield return null;
        }

        // Clang changed the shared source's pitch, which would also pitch every later PlayOneShot
        // on it, so it is reset here.
        sounds.Stop();
        sounds.pitch = 1;

        // Rises at 18 units/s until back at startHeight.
        while (transform.position.y < startHeight) {
            Vector3 pos = transform.position;
            pos.y = startHeight;
            transform.position = Vector3.MoveTowards(transform.position, pos, 18 * Time.deltaTime);
            yield return null;
        }

        foreach (ArmsTrackPlayer arm in arms) {
            arm.ClawsToBack(false);
        }

        // The extra 1 s pause is kept only when the search played out in full.
        if (!skipped) {
            yield return new WaitForSeconds(1);
        }

        yield return null;
    }

    /// <summary>
    /// Restarts the clang clip on the shared source at the given pitch, cutting off what it was
    /// playing.
    /// </summary>
    private void Clang(float pitch) {
        sounds.Stop();
        sounds.pitch = pitch;
        sounds.clip = clang;
        sounds.Play();
    }

    /// <summary>
    /// Four clangs with shake presets, spaced 0.75, 0.5, 0.65, 0.5 and 1.5 s apart, 3.9 s in total.
    /// </summary>
    private IEnumerator LookForMask() {
        yield return new WaitForSeconds(0.75f);

        Clang(1);
        ScreenShake.preset = ScreenShake.Presets.Stomp;
        yield return new WaitForSeconds(0.5f);

        Clang(0.75f);
        ScreenShake.preset = ScreenShake.Presets.EnemyKilled;
        yield return new WaitForSeconds(0.65f);

        Clang(1.1f);
        ScreenShake.preset = ScreenShake.Presets.BigStomp;
        yield return new WaitForSeconds(0.5f);

        Clang(0.9f);
        ScreenShake.preset = ScreenShake.Presets.Stomp;
        yield return new WaitForSeconds(1.5f);

        lookingForMask = false;
    }

    private IEnumerator LiftMask() {
        // Grab point in arm 2's parent space; originPos is the arm's resting spot.
        Vector3 targetPos = new Vector3(1.5f, 3.75f, 0);
        Vector3 originPos = arms[2].startLocal;
        Transform arm = arms[2].transform;
        // Health at the start of the lift, compared later to decide on the mask-on sound.
        int currentHealth = enemyScript.health;
        // Holds arm 2 for the mask. Clearing active stops TrackPlayer following the player and
        // starting smashes.
        arms[2].active = false;

        // Waits for any smash in progress to finish, so SmashDown is no longer moving the arm.
        while (arms[2].enabled && arms[2].smashing) {
            if (enemyScript.bossDying) {
                yield break;
            }

            if (!arms[2].smashing) {
                break;
            }
            yield return null;
        }
        arms[2].enabled = false;

        sounds.PlayOneShot(maskOffSounds[Random.Range(0, maskOffSounds.Length)]);
        yield return new WaitForSeconds(0.25f);

        float startTime = Time.time;
        // Reaches for the mask at 30 units/s, giving up after 2 s and then snapping to the target.
        while (Vector3.Distance(arm.localPosition, targetPos) > 0.1f) {
            if (enemyScript.bossDying) {
                yield break;
            }

            arm.localPosition = Vector3.MoveTowards(arm.localPosition, targetPos, 30 * Time.deltaTime);
            if (Vector3.Distance(arm.localPosition, targetPos) < 0.1f || Time.time - startTime >= 2) {
                break;
            }
            yield return null;
        }
        arm.localPosition = targetPos;
        // Reparenting keeps the mask's world position, so it leaves the head where it is and now
        // travels with the arm; the eye becomes hittable.
        mask.transform.parent = arm;
        eyeCollider.enabled = true;

        yield return new WaitForSeconds(0.25f);

        startTime = Time.time;
        // Carries the mask back to the rest position at 17 units/s, again capped at 2 s.
        while (Vector3.Distance(arm.localPosition, originPos) > 0.1f) {
            if (enemyScript.bossDying) {
                yield break;
            }

            arm.localPosition = Vector3.MoveTowards(arm.localPosition, originPos, 17 * Time.deltaTime);
            if (Vector3.Distance(arm.localPosition, originPos) < 0.1f || Time.time - startTime >= 2) {
                break;
            }
            yield return null;
        }

        // Walks keeping the player about 4 units right while the other arms attack. ActivateArms
        // turns on arm 2 as well, so its active flag is cleared again right after.
        Coroutine following = StartCoroutine(FollowPlayer(true));
        arms[2].enabled = true;
        ActivateArms();
        arms[2].active = false;

        if (enemyScript.bossDying) {
            yield break;
        }
        
        // The eye stays exposed for 6 s.
        yield return new WaitForSeconds(6);
        ActivateArms(false);
        StopCoroutine(following);

        // As before, waits for arm 2 to finish a smash before moving it directly.
        while (arms[2].smashing) {
            if (!arms[2].smashing) {
                break;
            }

            if (enemyScript.bossDying) {
                yield break;
            }

            yield return null;
        }
        
        arms[2].enabled = false;

        // Plays the mask-on voice only when the boss lost at least 5 health during this lift, e.g.
        // from 40 down to 35 or lower.
        if (enemyScript.health <= currentHealth - 5) {
            sounds.PlayOneShot(maskOnSounds[Random.Range(0, maskOnSounds.Length)]);
            yield return new WaitForSeconds(0.25f);
        }

        startTime = Time.time;
        while (Vector3.Distance(arm.localPosition, targetPos) > 0.1f) {
            arm.localPosition = Vector3.MoveTowards(arm.localPosition, targetPos, 30 * Time.deltaTime);
            if (Vector3.Distance(arm.localPosition, targetPos) < 0.1f || Time.time - startTime >= 2) {
                break;
            }

            if (enemyScript.bossDying) {
                yield break;
            }
            yield return null;
        }
        arm.localPosition = targetPos;
        // Back on the head at the position saved in GetMask; the eye is covered again.
        mask.transform.parent = head;
        mask.transform.localPosition = maskPos;
        eyeCollider.enabled = false;

        if (enemyScript.bossDying) {
            yield break;
        }

        yield return new WaitForSeconds(0.25f);

        startTime = Time.time;
        // Returns the arm home, then re-enables arm 2; its active flag and the other arms' flags
        // stay false after the 6 s window.
        while (Vector3.Distance(arm.localPosition, originPos) > 0.1f) {
            arm.localPosition = Vector3.MoveTowards(arm.localPosition, originPos, 17 * Time.deltaTime);

            if (Vector3.Distance(arm.localPosition, originPos) < 0.1f || Time.time - startTime >= 2) {
                break;
            }

            if (enemyScript.bossDying) {
                yield break;
            }

            yield return null;
        }
        arms[2].enabled = true;

        yield return null;
    }
}
