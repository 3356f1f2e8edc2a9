/*
 * Runs the player's jump, mid-air flap and drop-through, the ground and ceiling checks, and the
 * stamina that flaps use. Each Update runs GroundCheck and CeilingCheck first, then reads the jump
 * press: while crouched it goes to JumpDown, otherwise it starts the DoFlap coroutine. A jump from
 * the ground is free, while each air flap spends stamina from the shared UIBar.stamina bar.
 * Landing, as GroundCheck detects it, resets the flap count, flap pitch, tiredness and the refill
 * halt, so those values only build up while airborne. FixedUpdate adds upward force while the
 * button is held during a ground jump, and Update kills the player 9 units below the camera and
 * stops upward motion 9 units above it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flap : MonoBehaviour
{
    public float jumpHeight;
    public float flapHeight;
    public float jumpHoldStrength;
    public AudioClip jumpSound;
    public AudioClip flapSound;
    public AudioClip bounceSound;
    public AudioClip headHitSound;
    public AudioClip dropDownSound;
    public AudioClip noFlySound;
    public float soundPitch;
    public float pitchIncreaseAmount;
    public float timeToDecrease;

    private Rigidbody2D body;
    public Animator anim;
    private AudioSource sounds;
    /// <summary>
    /// Set each frame by GroundCheck, and set by Bounced and DoFlap in between.
    /// </summary>
    public bool grounded;
    private BoxCollider2D hitBox;
    [HideInInspector]
    public bool flying;
    /// <summary>
    /// True from a jump or flap until vertical speed drops to 3.5 or below; while true, GroundCheck
    /// cannot ground the player.
    /// </summary>
    private bool jumping;
    private PlayerMovement movementScript;
    private Zap gunScript;

    public ParticleSystem headParticles;

    public Grunts grunts;

    public float groundRotateSpeed;

    /// <summary>
    /// 0 on the ground, 1 after a ground jump or drop-through, then raised by each air flap;
    /// CeilingCheck only reacts when it is above 0.
    /// </summary>
    private int numberOfJumps;
    private float defaultGravityScale;

    /// <summary>
    /// Distinct colliders hit by the grounding rays this frame; JumpDown reads it to decide between
    /// flapping and dropping through.
    /// </summary>
    public List<Collider2D> standingOn = new List<Collider2D>();
    private CameraController scrollScript;
    /// <summary>
    /// Pitch for the next flap sound; it climbs with each flap and is reset to 1 on landing.
    /// </summary>
    private float flapPitch = 1.0f;

    /// <summary>
    /// Set by DoFlap after this frame's GroundCheck has run, so the next GroundCheck still refuses
    /// to ground the player on the frame after a jump.
    /// </summary>
    private bool justJumped;

    public ParticleSystem sweatParticles;
    bool tired;
    public int staminaUse;
    public float staminaRefill;
    bool haltStaminaRefill;
    public LayerMask groundingLayers;
    /// <summary>
    /// Seconds the player has spent in the edge-of-ledge state; reset to 0 whenever the state ends.
    /// </summary>
    float teetering;
    bool playedWhoaSound;

    Vector3 averageNormal;
    float lastHeadBash;
    public LayerMask ceilingLayers;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        sounds = GetComponent<AudioSource>();
        hitBox = GetComponent<BoxCollider2D>();
        movementScript = GetComponent<PlayerMovement>();
        gunScript = GetComponentInChildren<Zap>();
        scrollScript = Camera.main.GetComponent<CameraController>();
        defaultGravityScale = body.gravityScale;
    }

    void Update()
    {
        GroundCheck();
        CeilingCheck();
        // Cleared after GroundCheck, so a jump made in the previous frame was still seen by this
        // frame's check.
        justJumped = false;

        if (movementScript.ridingObject == null)
        {
            if (ReadControls.aPress && !GameControl.paused)
            {
                if (movementScript.crouch)
                {
                    JumpDown();
                }
                else
                {
                    //Flapping
                    StartCoroutine(DoFlap());
                }
            }

            //Stamina stuff
            bool outOfStamina = UIBar.stamina.CurrentValue <= 0;
            anim.SetBool("Tired", tired);
            ParticleSystem.EmissionModule mod = sweatParticles.emission;
            // Sweat particles follow the stamina bar each frame, but tired only turns on once and
            // stays on until landing or Bounced clears it.
            mod.enabled = outOfStamina;
            if (outOfStamina && !tired)
            {
                grunts.Yell(grunts.tired);
                tired = true;
            }

            if (!haltStaminaRefill)
            {
                float refill = staminaRefill;
                // Refill triples after a flap has set staminaDontWait, for example staminaRefill 2
                // gives 6 per second.
                if (UIBar.staminaDontWait) refill *= 3.0f;
                // Nothing is added until staminaWaitTime has passed since staminaRestartTime;
                // after that the bar gains refill per second.
                UIBar.stamina.CurrentValue += Time.time >= UIBar.staminaRestartTime + UIBar.staminaWaitTime ? refill * Time.deltaTime:0;
            }

            anim.SetBool("Falling", !grounded && !jumping);

            // Once the upward speed falls to 3.5 or below, the jump state ends, and GroundCheck
            // can ground the player again.
            if (body.velocity.y <= 3.5f)
            {
                jumping = false;
                anim.SetBool("Jumping", false);
            }
        }

        if(transform.position.y <= Camera.main.transform.position.y - 9)
        {
            GetComponentInChildren<PlayerDamage>().KillPlayer(false);
        }

        //Keep the player from jumping above the play area
        if (transform.position.y > Camera.main.transform.position.y + 9)
        {
            // Upward velocity becomes 0 while downward velocity is kept, so the player can still
            // fall back into view.
            body.velocity = new Vector2(body.velocity.x, Mathf.Min(body.velocity.y, 0));
        }
    }

    void FixedUpdate()
    {
        if (movementScript.ridingObject != null) return;
        //Jump height
        if (ReadControls.a && body.velocity.y > 0 && !flying)
        {
            body.AddForce(Vector2.up * jumpHoldStrength);
        }
    }

    void GroundCheck()
    {
        grounded = false;
        // One slot each for the left, centre and right rays, indexed i + 1.
        bool[] touchingGround = new bool[3] { false, false, false };
        Vector2 rayStart;
        Vector3[] normals = new Vector3[3];
        standingOn.Clear();

        for (int i = -1; i <= 1; i++)
        {
            rayStart = (Vector2)transform.position + hitBox.offset;
            // i of -1, 0 and 1 puts the ray at the left edge, the centre and the right edge, with
            // the edge radius included in the width.
            rayStart += i * (hitBox.size.x / 2 + hitBox.edgeRadius) * (Vector2)transform.right;
            rayStart.y = hitBox.bounds.min.y;

            // Rays start at the bottom of the box and reach 0.35 units down.
            RaycastHit2D[] hits = Physics2D.RaycastAll(rayStart, -transform.up, 0.35f, groundingLayers);

            Debug.DrawLine(rayStart, rayStart - (Vector2)transform.up * 0.35f, Color.red);

            foreach (RaycastHit2D hit in hits)
            {
                // A hit counts only when the surface normal's x part is under 0.8, so a normal of
                // (0.6, 0.8) grounds the player and (0.9, 0.44) does not.
                if (hit.collider != null && Mathf.Abs(hit.normal.x) < 0.8f && !justJumped && !jumping)
                {
                    grounded = true;
                    flying = false;
                    touchingGround[i + 1] = true;
                    numberOfJumps = 0;
                    haltStaminaRefill = false;
                    tired = false;
                    flapPitch = 1.0f;
                    normals[i + 1] = hit.normal;

                    if (!standingOn.Contains(hit.collider))
                    {
                        standingOn.Add(hit.collider);
                    }
                }
            }
        }

        anim.SetBool("Grounded", grounded);
        // Missed rays leave zero vectors, and the sum is still divided by 3; a lone centre hit of
        // (0.5, 0.87) averages to about (0.17, 0.29).
        averageNormal = (normals[0] + normals[1] + normals[2]) / 3;

        // When the player stands nearly still (speed 0.2 or less) on ground whose averaged normal
        // leans sideways, gravity and vertical velocity are zeroed, which stops gravity from
        // pulling the player down the slope.
        if (grounded && Mathf.Abs(body.velocity.magnitude) <= 0.2f && averageNormal.x != 0)
        {
            body.gravityScale = 0.0f;
            body.velocity = new Vector2(body.velocity.x, 0);
        }
        else
        {
            body.gravityScale = defaultGravityScale;
        }

        //Teetering
        bool canTeeter = false;
        // Teetering needs the centre ray to miss while only the ray behind the facing direction
        // still hits.
        if (!touchingGround[1])
        {
            if (touchingGround[0] && !touchingGround[2] && movementScript.dir == 1)
            {
                rayStart = (Vector2)transform.position + hitBox.offset;
                rayStart += (hitBox.size.x / 2 + hitBox.edgeRadius) * (Vector2)transform.right;
                // A longer 1.75 unit ray from the front edge, at the collider's centre height,
                // must also miss, so a short step down does not count as a ledge.
                RaycastHit2D hit = Physics2D.Raycast(rayStart, -transform.up, 1.75f, groundingLayers);
                if (hit.collider == null)
                {
                    canTeeter = true;
                }
            }
            else if (touchingGround[2] && !touchingGround[0] && movementScript.dir == -1)
            {
                rayStart = (Vector2)transform.position + hitBox.offset;
                rayStart -= (hitBox.size.x / 2 + hitBox.edgeRadius) * (Vector2)transform.right;
                RaycastHit2D hit = Physics2D.Raycast(rayStart, -transform.up, 1.75f, groundingLayers);
                if (hit.collider == null)
                {
                    canTeeter = true;
                }
            }
        }

        // The timer grows only while the ledge state holds and the player is not crouching; any
        // other frame sets it to 0.
        teetering = canTeeter && !movementScript.crouch ? teetering + Time.deltaTime : 0.0f;
        // The whoa yell waits for 0.2 seconds of teetering and plays once per ledge stay.
        if (teetering >= 0.2f && !playedWhoaSound)
        {
            grunts.Yell(grunts.whoa);
            playedWhoaSound = true;
        }

        if (playedWhoaSound)
        {
            // Leaving the ledge or crouching on it cuts the yell off and rearms it.
            if (!canTeeter || (canTeeter && movementScript.crouch))
            {
                teetering = 0.0f;
                grunts.Stop();
                playedWhoaSound = false;
            }
        }
        anim.SetBool("Ledge", (teetering > 0.2f));
    }

    /// <summary>
    /// Resets the same airborne values as landing does, so a bounce acts like touching ground for
    /// flapping.
    /// </summary>
    public void Bounced()
    {
        grounded = true;
        flying = false;
        haltStaminaRefill = false;
        tired = false;
        flapPitch = 1.0f;

        anim.SetBool("Tired", false);
        movementScript.dashing = false;

        // The bar is raised to at least 1, so a flap is possible straight after a bounce.
        UIBar.stamina.CurrentValue = Mathf.Max(UIBar.stamina.CurrentValue, 1.0f);
    }

    void JumpDown()
    {
        //Aslong as one of the colliders we are standing on is not soft, flap
        for (int i = 0; i < standingOn.Count; i++)
        {
            // Any single non-soft surface underfoot turns the press into a normal DoFlap, which
            // jumps because the player is grounded.
            if (standingOn[i] != null && standingOn[i].gameObject.layer != LayerMask.NameToLayer("SoftCollision"))
            {
                StartCoroutine(DoFlap());
                return;
            }
        }

        //Otherwise, jump down through soft collisions
        foreach (Collider2D coll in standingOn)
        {
            if (coll != null)
            {
                // Each soft collider the player stands on is ignored for 0.5 seconds by its own
                // coroutine.
                StartCoroutine(JumpDownThrough(coll));
            }
        }
        sounds.pitch = 1.0f;
        sounds.clip = dropDownSound;
        sounds.Play();
        // GroundCheck may have set gravity to 0 on a slope, so it is restored here to let the
        // player fall.
        body.gravityScale = defaultGravityScale;
        // Counted as one jump made, as a jump from the ground is.
        numberOfJumps = 1;
        flapPitch = 1.0f;
    }

    IEnumerator JumpDownThrough(Collider2D coll)
    {
        Physics2D.IgnoreCollision(hitBox, coll);
        yield return new WaitForSeconds(0.5f);
        Physics2D.IgnoreCollision(hitBox, coll, false);
    }

    //Rotate the character based on the surface normal underneath them
    void RotateToNormal(Vector3 normal)
    {
        // Turns toward the angle that maps world up onto the normal, at most groundRotateSpeed
        // degrees per second.
        float newZAngle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, Quaternion.FromToRotation(Vector3.up, normal).eulerAngles.z, groundRotateSpeed * Time.deltaTime);
        Vector3 newEulers = transform.eulerAngles;
        newEulers.z = newZAngle;
        transform.eulerAngles = newEulers;
    }

    void CeilingCheck()
    {
        Vector2 rayStart = transform.position;
        rayStart.x = (transform.position.x);

        // A 0.55 unit ray straight up from the player's position, tested against ceilingLayers
        // only.
        RaycastHit2D ceilingHit = Physics2D.Raycast(rayStart, Vector3.up, 0.55f, ceilingLayers);

        Debug.DrawLine(rayStart, rayStart + Vector2.up * 0.55f, Color.red);
  
        // The hit only reacts after a jump, flap or drop (numberOfJumps above 0), and at most once
        // every 0.25 seconds.
        if(ceilingHit.collider != null && Time.time - lastHeadBash > 0.25f && numberOfJumps > 0)
        {
            sounds.clip = headHitSound;
            sounds.Stop();
            sounds.pitch = 1.0f;
            // Pitch falls between 0.9 and 1.75.
            sounds.pitch += UnityEngine.Random.Range(-0.1f, 0.75f);
            sounds.Play();
            headParticles.Emit(15);
            lastHeadBash = Time.time;

            if(movementScript.ridingObject != null)
            {
                Rigidbody2D riddenBody = movementScript.ridingObject.GetComponent<Rigidbody2D>();
                if(riddenBody != null)
                {
                    // While riding, the ridden body is sent downward at half its vertical speed; 6
                    // up or 6 down both become 3 down.
                    riddenBody.velocity = new Vector2(riddenBody.velocity.x, -Mathf.Abs(riddenBody.velocity.y) * 0.5f);
                }
            }
        }
    }

    public IEnumerator DoFlap()
    {
        while (Time.timeScale == 0) yield return null;
        // Crouching on the ground under a ceiling cancels the jump.
        if(grounded && movementScript.crouch && movementScript.UnderCeiling())
        {
            yield break;
        }
        body.gravityScale = defaultGravityScale;
        movementScript.dashing = false;
        if (grounded)
        {
            grounded = false;
            justJumped = true;

            jumping = true;
            // A ground jump sets vertical speed to jumpHeight outright, whatever the player was
            // doing before.
            body.velocity = new Vector2(body.velocity.x, jumpHeight);
            sounds.pitch = 1.0f;
            sounds.PlayOneShot(jumpSound);
            anim.SetBool("Jumping", true);
            numberOfJumps = 1;
            flapPitch = 1f;
        }
        else
        {
            if (UIBar.stamina.CurrentValue > 0)
            {
                body.velocity = new Vector2(body.velocity.x, flapHeight);
                anim.SetTrigger("Flap");
                jumping = true;
                flying = true;
                sounds.clip = flapSound;
                sounds.Stop();
                sounds.pitch = flapPitch;
                // Each flap raises the pitch by 90 to 100 percent of pitchIncreaseAmount; frenzy
                // mode caps it at 2 and skips the stamina cost.
                flapPitch += UnityEngine.Random.Range(pitchIncreaseAmount * 0.9f, pitchIncreaseAmount);
                if(GameControl.frenzyMode)
                {
                    flapPitch = Mathf.Min(flapPitch, 2.0f);
                }
                sounds.Play();
                // After walking off a ledge the count is still 0, so the first air flap makes it
                // 2, the same as a flap after a jump.
                if(numberOfJumps < 1) numberOfJumps = 1;
                numberOfJumps++;
                // Refill stops until the next landing or bounce clears haltStaminaRefill.
                haltStaminaRefill = true;
                UIBar.staminaDontWait = true;
                if(!GameControl.frenzyMode)
                {
                    UIBar.stamina.CurrentValue -= staminaUse;
                    UIBar.stamina.GetComponent<PerlinShake>().intensity = 0.3f;
                }
            }
            else
            {
                sounds.clip = noFlySound;
                sounds.Stop();
                sounds.pitch = 1.0f;
                sounds.Play();
                // With no stamina the flap gives no lift; a no-fly sound plays and the bar shakes
                // harder than on a normal flap.
                UIBar.stamina.GetComponent<PerlinShake>().intensity = 2.0f;
            }
        }
    }

    void DoBounce(float height = 0.75f, bool playSound = true)
    {
        // Sets vertical speed to a fraction of flapHeight, so flapHeight 10 with the default 0.75
        // gives 7.5.
        body.velocity = new Vector2(body.velocity.x, flapHeight * height);
        anim.SetTrigger("Flap");
        if(playSound)
        {
            sounds.clip = bounceSound;
            sounds.Stop();
            sounds.pitch = 1.0f;
            // The bounce pitch varies around 1 by up to pitchIncreaseAmount either way.
            sounds.pitch += UnityEngine.Random.Range(-pitchIncreaseAmount, pitchIncreaseAmount);
            sounds.Play();
        }
    }
}
