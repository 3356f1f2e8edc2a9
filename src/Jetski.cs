/*
 * A jetski that rides on a floor object's surface and drives the autoscrolling camera while
 * mounted. Unmounted and unused, it claims the player as its rider when the player comes close
 * from above, and Mount turns that into the mounted flags read here. Mounted, it accelerates the
 * scroll toward topSpeed, tilts with the player's horizontal motion and jumps on the jump press.
 * Every frame it keeps itself at or above the floor height plus a bobbing offset and places its
 * spray particles.
 */
using UnityEngine;

public class Jetski : MonoBehaviour
{
    public Mount mountScript;
    public float topSpeed;
    public float acceleration;
    private float speed;
    public Transform floorObject;
    public float floorOffset;
    private bool autoScroll;
    private bool grounded;
    public Rigidbody2D body;
    public float rotateMax;
    public float rotateMin;
    public float rotateDefault;
    public float rotateSpeed;
    private float zRotation;
    public float mountDistance;
    public AnimationCurve bobbing;
    private float bobbingOffset;
    Transform playerTrans;
    public ParticleSystem particles;
    public float jumpStrength;
    private bool jumping;
    // Update is called once per frame
    void Update()
    {
        playerTrans = Player.instance.transform;

        if(mountScript.fullyMounted)
        {
            if(!autoScroll)
            {
                CameraController.state = CameraController.CameraState.autoScroll;
                // The camera switch happens once, on the first fully mounted frame.
                autoScroll = true;
                Scrolling.playerFollowsAutoscroll = true;
            }
            speed = Mathf.MoveTowards(speed, topSpeed, acceleration * Time.deltaTime);
            // Scroll speed is stored per fixed step, so a speed of 5 at a 0.02 step gives 0.1.
            Scrolling.autoscrollSpeed = speed * Time.fixedDeltaTime;
            float move = Player.instance.body.velocity.x;
            if(jumping)
            {
                zRotation = Mathf.MoveTowards(zRotation, 0.0f, rotateSpeed * 0.25f * Time.deltaTime);
            }
            else
            {
                // Moving right tilts toward rotateMax, moving left toward rotateMin, and standing
                // still toward rotateDefault.
                zRotation = Mathf.MoveTowardsAngle(zRotation, move > 0.0f ? rotateMax : move < 0.0f ? rotateMin : rotateDefault, rotateSpeed * Time.deltaTime);
            }
            Vector3 rot = transform.eulerAngles;
            rot.z = zRotation;
            transform.eulerAngles = rot;
        }
        else
        {
            if(!mountScript.used)
            {
                // The player must be within mountDistance and not below the jetski.
                if(Vector2.Distance(transform.position, playerTrans.position) <= mountDistance && playerTrans.position.y >= transform.position.y)
                {
                    Player.instance.GetComponent<PlayerMovement>().ridingObject = gameObject;
                }
            }
        }

        if (mountScript.fullyMounted)
        {
            // The bobbing curve is read at half speed and scaled by half; unmounted, the offset
            // eases back to 0 at 3 units per second.
            bobbingOffset = bobbing.Evaluate(Time.time * 0.5f) * 0.5f;
        }
        else
        {
            bobbingOffset = Mathf.MoveTowards(bobbingOffset, 0.0f, 3.0f * Time.deltaTime);
        }

        float height = floorObject.position.y + floorOffset + bobbingOffset;
        Vector3 pos = transform.position;
        // Only pushes the jetski up; it may sit above the floor height but never below it.
        pos.y = Mathf.Max(pos.y, height);
        transform.position = pos;

        // At the floor height, downward speed is cleared so gravity does not build up between
        // frames.
        grounded = transform.position.y <= height;
        if(grounded)
        {
            Vector2 vert = body.velocity;
            vert.y = 0.0f;
            body.velocity = vert;
        }

        Vector3 parPos = particles.transform.position;
        // The spray sits at a fixed offset from the floor height and the jetski's x.
        parPos.y = height - 1.68f;
        parPos.x = transform.position.x -1.326f;
        particles.transform.position = parPos;

        ParticleSystem.EmissionModule emission = particles.emission;
        emission.enabled = grounded && mountScript.fullyMounted;


        // With floor at 0, floorOffset 1 and no bobbing, height is 1 and the jetski counts as near
        // when y is 2.25 or less.
        bool near = transform.position.y <= height + floorOffset + bobbingOffset + 0.25f;
        if(!jumping && mountScript.fullyMounted && near && ReadControls.aPress)
        {
            body.velocity = new Vector2(body.velocity.x, jumpStrength);
            jumping = true;
        }
        // The jump ends once the jetski is near the surface again and no longer rising.
        if(jumping && near && body.velocity.y <= 0.0f)
        {
            jumping = false;
        }
    }
}
