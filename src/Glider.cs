/*
 * A glider pickup that puts the player into a glide when touched, switching the camera to
 * autoscroll and starting its music. While gliding it tilts the player by vertical speed and plays
 * a turn animation when the facing changes. StopGlide, reached through the static instance, ends
 * the glide, launches the player with dismountVelocity and leaves the glider flying off on its own
 * until it is destroyed 10 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Glider : MonoBehaviour
{
    bool gliding;
    PlayerMovement movementScript;
    Animator anim;
    int lastFrameDir;
    bool isTurning;
    bool interruptTurnAnim;
    SpriteRenderer render;
    public float autoScrollSpeed;

    Transform playerTransform;
    Rigidbody2D playerBody;

    /// <summary>
    /// Holds the glider currently in use, and is null otherwise; StopGlide reads it, so it must
    /// only be called during a glide.
    /// </summary>
    public static Glider instance;
    public Vector2 dismountVelocity;
    /// <summary>
    /// Once set, the glider can no longer be mounted and only drifts away.
    /// </summary>
    public bool used;
    float timeUsed;
    public AudioClip music;

    // Start is called before the first frame update
    void Start()
    {
        gliding = false;
        movementScript = Player.instance.GetComponent<PlayerMovement>();
        playerTransform = Player.instance.transform;
        playerBody = Player.instance.GetComponent<Rigidbody2D>();
        anim = Player.instance.GetComponentInChildren<Animator>();
        render = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        movementScript.hangGliding = gliding;
        // The pickup sprite is hidden while the player glides.
        render.enabled = !gliding;
        if (used)
        {
            // Drifts 8 units right and 4 down per second in its local space.
            transform.Translate((Vector3.right * 8.0f + Vector3.down * 4.0f) * Time.deltaTime);
            timeUsed += Time.deltaTime;
            if(timeUsed >= 10.0f)
            {
                Destroy(gameObject);
                return;
            }
        }
        else if(gliding)
        {
            if(movementScript.dir != lastFrameDir)
            {
                if(isTurning)
                {
                    // A second facing change during a turn only raises a flag for GlideTurn to
                    // handle.
                    interruptTurnAnim = true;
                }
                else
                {
                    interruptTurnAnim = false;
                    StartCoroutine(GlideTurn());
                }
            }
            lastFrameDir = movementScript.dir;
            Vector3 rot = playerTransform.eulerAngles;
            // The target tilt is (vertical speed + 2.5) × 1.25 × dir degrees, reached at 40
            // degrees per second; a vertical speed of -2.5 gives 0, and 2 facing right gives
            // 5.625.
            rot.z = Mathf.MoveTowardsAngle(rot.z, (playerBody.velocity.y + 2.5f) * 1.25f * movementScript.dir, 40.0f * Time.deltaTime);
            playerTransform.eulerAngles = rot;
        }
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        if(used) return;
        if(!gliding && other.CompareTag("Player"))
        {
            StartGlide();
        }
    }

    void StartGlide()
    {
        gliding = true;
        CameraController.state = CameraController.CameraState.autoScroll;
        Scrolling.playerFollowsAutoscroll = true;
        // The speed is stored per fixed step, so autoScrollSpeed 5 at a 0.02 step gives 0.1.
        Scrolling.autoscrollSpeed = autoScrollSpeed * Time.fixedDeltaTime;
        anim.SetBool("Gliding", true);
        lastFrameDir = movementScript.dir;
        instance = this;

        MusicPlayer.instance.Play(music, true, true);
    }

    public static void StopGlide()
    {
        instance.gliding = false;
        CameraController.state = CameraController.CameraState.scrolling;
        Scrolling.playerFollowsAutoscroll = false;
        instance.anim.SetBool("Gliding", false);
        // Launches the player with the glider's dismountVelocity, and puts the glider at the
        // player with matching facing before it drifts away.
        Player.instance.GetComponent<Rigidbody2D>().velocity = instance.dismountVelocity;
        Scrolling.instance.SmoothReturn();
        instance.transform.position = instance.playerTransform.position;
        instance.render.flipX = instance.movementScript.dir == -1;
        instance.used = true;
        instance = null;
    }

    IEnumerator GlideTurn()
    {
        isTurning = true;
        anim.SetBool("GlideTurn", true);
        float startTime = Time.time;
        // The turn state lasts 0.8 seconds from startTime.
        while(Time.time - startTime < 0.8f)
        {
            if(interruptTurnAnim)
            {
                // An extra facing change is only acted on after 0.334 seconds into the turn; it
                // then restarts the 0.8 second window, and earlier ones are dropped.
                if(Time.time - startTime > 0.334f)
                {
                    startTime = Time.time;
                    anim.SetTrigger("InterruptGlideTurn");
                    interruptTurnAnim = false;
                }
                interruptTurnAnim = false;
            }
            yield return null;
        }
        interruptTurnAnim = false;
        anim.SetBool("GlideTurn", false);
        isTurning = false;

    }
}
