/*
 * Runs a rideable T-Rex that reads the player's body and the control input each frame. While the
 * rider is fully mounted, the player's horizontal velocity sets the animator's Speed, vertical
 * input tilts the body and raises or lowers the seat, and the x control switches the spawners on
 * and off. Once the mount script reports it used, the spawners stop, the animation freezes after a
 * footfall, and the camera offset is cleared. Before mounting, a player who comes down onto the
 * mount point is handed this object's parent to ride. FootDown stomps, shakes the screen and lets
 * the animation stop again.
 */
using UnityEngine;

public class TRexRide : MonoBehaviour {

    public Animator anim;
    /// <summary>
    /// Cleared whenever the player moves sideways and set again only by FootDown, so the walk cycle
    /// cannot freeze mid-step.
    /// </summary>
    bool canStopAnimating = true;
    public AudioSource sounds;

    public AudioSource sounds2;
    public AudioClip stompSound;

    Rigidbody2D playerBody;

    public Spawner[] spawners;
    bool spawning = false;

    public Transform bodyRotator;

    public float rotateSpeed;
    public float minAngle;
    public float maxAngle;
    public float cameraOffset;

    public Mount mountScript;
    public Transform mountPos;
    public float mountDistance;
    bool stoppedAnimation = false;
    public Transform ridePos;
    public float crouchDistance;
    /// <summary>
    /// Resting seat height captured in Start; the crouch and raise targets are offsets from it.
    /// </summary>
    float ridePosY;

    int dir = 1;

    public AudioClip woohoo;
    float timeMovingForward;
    bool playedVoiceClip;
    public AudioClip woohoo2;
    bool playedVoiceClip2;

    // Start is called before the first frame update
    void Start() {
        playerBody = Player.instance.body;
        ridePosY = ridePos.localPosition.y;
    }

    // Update is called once per frame
    void Update() {
        if (mountScript.used) {
            if (spawning) {
                EnableSpawners(false);
            }

            if (!stoppedAnimation) {
                if (canStopAnimating) {
                    anim.SetFloat("Speed", 0);
                    stoppedAnimation = true;
                }
            }

            Scrolling.instance.extraOffset = 0;
        } else {

            if (Player.instance.state == Player.State.Dead) {
                return;
            }

            if (mountScript.fullyMounted) {
                Scrolling.instance.extraOffset = cameraOffset;
                anim.enabled = true;

                if (Mathf.Abs(playerBody.velocity.x) > Mathf.Epsilon) {
                    dir = (int)Mathf.Sign(playerBody.velocity.x);

                    canStopAnimating = false;
                }


                if (canStopAnimating) {
                    // Dividing by 8.9 scales velocity into Speed, so a velocity of 4.45 gives 0.5.
                    anim.SetFloat("Speed", playerBody.velocity.x / 8.9f);
                } else {
                    float speed = playerBody.velocity.x / 8.9f;

                    // Keeps the stride going at no less than half speed in the last direction; a
                    // velocity of -1 gives -0.112, raised to 0.5, times dir -1, so -0.5.
                    speed = Mathf.Max(0.5f, Mathf.Abs(speed)) * dir;
                    anim.SetFloat("Speed", speed);
                }

                if (ReadControls.x && !spawning) {
                    EnableSpawners(true);
                } else if (spawning && !ReadControls.x) {
                    EnableSpawners(false);
                }

                Vector3 angle = bodyRotator.eulerAngles;

                // Full up input asks for 45 degrees, which the clamp then limits to minAngle
                // through maxAngle.
                float desiredAngle = 45 * ReadControls.control.y;

                desiredAngle = Mathf.Clamp(desiredAngle, minAngle, maxAngle);

                angle.z = Mathf.MoveTowardsAngle(angle.z, desiredAngle, rotateSpeed * Time.deltaTime);

                bodyRotator.eulerAngles = angle;

                Vector3 pos = ridePos.localPosition;

                // Down input lowers the seat by crouchDistance and up input raises it by about a
                // third of that, at 1.75 units per second.
                pos.y = Mathf.MoveTowards(pos.y,
                    ReadControls.control.y < 0 ? ridePosY - crouchDistance : ReadControls.control.y > 0 ? ridePosY + (crouchDistance * 0.334f) : ridePosY,
                    1.75f * Time.deltaTime);

                ridePos.localPosition = pos;

                if (playerBody.velocity.x > 0) {
                    // Counts only rightward movement and is never reset, so each voice clip plays
                    // at most once.
                    timeMovingForward += Time.deltaTime;
                }

                if (!playedVoiceClip && timeMovingForward >= 0.5f) {
                    sounds2.PlayOneShot(woohoo);
                    playedVoiceClip = true;
                }

                if (!playedVoiceClip2 && timeMovingForward >= 10) {

                    sounds2.PlayOneShot(woohoo2);
                    playedVoiceClip2 = true;
                }
            } else if (Vector2.Distance(mountPos.position, playerBody.position) <= mountDistance &&
                playerBody.position.y >= mountPos.position.y && playerBody.velocity.y <= 0) {

                // Reached only when the player is within mountDistance, not below mountPos, and
                // not rising.
                Player.instance.GetComponent<PlayerMovement>().ridingObject = transform.parent.gameObject;
            }
        }
    }

    public void FootDown() {
        ScreenShake.preset = ScreenShake.Presets.Stomp;

        sounds.Stop();
        sounds.clip = stompSound;
        sounds.Play();
        canStopAnimating = true;
    }

    public void FootUp() {
    }

    private void EnableSpawners(bool spawn) {
        foreach (var spawner in spawners) {
            spawner.active = spawn;
        }

        // Recording the state lets Update switch the spawners only when the x input changes.
        spawning = spawn;
    }
}
