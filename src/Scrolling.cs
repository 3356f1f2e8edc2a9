/*
 * Drives the camera's horizontal position according to CameraController.state. It follows the
 * player with a lead offset, moves to a locked transform, or autoscrolls at a fixed rate per
 * physics step. The vertical position always comes from a curve built from CameraPath-tagged
 * objects sorted by x. SmoothReturn resets the offset and the speed ramp, so after a state change
 * the camera speeds up from rest instead of jumping.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Scrolling : MonoBehaviour
{
    public static Scrolling instance;
    public bool started = false;
    Transform player;
    public float xOffset;
    public float extraOffset = 0f;
    public float forwardLerpSpeed;
    public float minimumLerp;
    public List<GameObject> path = new List<GameObject>();
    PlayerMovement movementScript;
    Rigidbody2D playerBody;
    float actualXOffset;
    public float maxSpeed;
    float currentMaxSpeed;
    public float transitionSpeed;
    public float startAcceleration;
    public Transform lockTo;
    public float lockLerpSpeed;
    public AnimationCurve levelCurve;
    [HideInInspector] public bool stoppedAutoScroll;
    public static float autoscrollSpeed;
    public static bool playerFollowsAutoscroll;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // Player.instance must already exist when this Awake runs.
        player = Player.instance.transform;
        movementScript = player.GetComponent<PlayerMovement>();
        playerBody = player.GetComponent<Rigidbody2D>();
        // Sorting by x puts the keyframes in path order before the curve is built.
        path = new List<GameObject>(GameObject.FindGameObjectsWithTag("CameraPath").OrderBy(path => path.transform.position.x));
        levelCurve = GenerateCurve(path);
    }

    void FixedUpdate()
    {
        if (!PauseMenu.isQuitting)
        {
            // X Positiona
            switch (CameraController.state)
            {
                case (CameraController.CameraState.scrolling):
                    ScrollNormal();
                    break;
                case (CameraController.CameraState.lockToTransform):
                    LockToTransform();
                    break;
                case (CameraController.CameraState.autoScroll):
                    AutoScroll();
                    break;
            }
            //Y position
            Vector3 position = transform.position;
            // The camera's height is read straight from the level curve at its current x, whatever
            // the horizontal state is.
            position.y = levelCurve.Evaluate(transform.position.x);
            transform.position = position;
        }
    }

    #region Scrolling States
    void ScrollNormal()
    {
        Vector3 position = transform.position;
        // In any other player state the target stays at the camera's current x, so the camera
        // holds still.
        if(Player.instance.state == Player.State.Normal || Player.instance.state == Player.State.Cutscene || Player.instance.state == Player.State.Intro)
        {
            // The lead points where the player faces: xOffset 3 with dir −1 and no extraOffset
            // gives a target of −3.
            actualXOffset = LerpMin(actualXOffset, xOffset * movementScript.dir + extraOffset, forwardLerpSpeed * Time.fixedDeltaTime, minimumLerp);
            position.x = player.position.x + actualXOffset;
        }

        // The speed cap rises by startAcceleration each physics step until it reaches maxSpeed,
        // which eases the camera in after SmoothReturn sets it to 0.
        currentMaxSpeed = Mathf.MoveTowards(currentMaxSpeed, maxSpeed, startAcceleration);
        Vector3 actual = transform.position;
        actual.x = Mathf.MoveTowards(transform.position.x, position.x, currentMaxSpeed * Time.fixedDeltaTime);
        // During the first quarter second after a load the camera snaps to its target.
        if (Time.timeSinceLevelLoad <= 0.25f) actual = position;

        transform.position = actual;
    }
    void AutoScroll()
    {
        if (Time.timeSinceLevelLoad > 1.25f)
        {
            // autoscrollSpeed is a distance per physics step, not per second.
            transform.position += Vector3.right * autoscrollSpeed;
            if (playerFollowsAutoscroll && transform.position.x < CameraController.instance.actualRightLimit)
            {
                player.position += Vector3.right * autoscrollSpeed;
            }
            // Autoscroll ends at the right limit and stops carrying the player.
            if (transform.position.x >= CameraController.instance.actualRightLimit)
            {
                playerFollowsAutoscroll = false;
                stoppedAutoScroll = true;
                autoscrollSpeed = 0f;
            }
        }
    }
    void LockToTransform()
    {
        if (lockTo != null)
        {
            Vector3 pos = transform.position;
            pos.x = Mathf.MoveTowards(transform.position.x, lockTo.position.x, lockLerpSpeed * Time.deltaTime);
            transform.position = pos;
        }
    }
    #endregion

    void OnEnable()
    {
        SmoothReturn();
    }
    /// <summary>
    /// Eases toward the target, but when the lerp step gets too small it moves at the fixed rate
    /// minLerp instead, so the offset reaches the target and doesn't crawl toward it.
    /// </summary>
    float LerpMin(float current, float target, float lerpAmount, float minLerp, bool skipToTheEnd = false)
    {
        float lerpAttempt;

        // lerpAmount already includes fixedDeltaTime.
        lerpAttempt = Mathf.Lerp(current, target, lerpAmount);

        if (Mathf.Abs(lerpAttempt - current) > minLerp * Time.deltaTime)
        {
            return lerpAttempt;
        }
        else
        {
            return Mathf.MoveTowards(current, target, minLerp * Time.fixedDeltaTime);
        }
    }

    public void SmoothReturn()
    {
        currentMaxSpeed = 0f;
        actualXOffset = movementScript.dir * xOffset;
    }
    AnimationCurve GenerateCurve(List<GameObject> nodes)
    {
        Keyframe[] keyframes = new Keyframe[nodes.Count];
        for (int i = 0; i < keyframes.Length; i++)
        {
            Vector3 position = nodes[i].transform.position;
            // Zero tangents make the camera path flat at each node.
            keyframes[i] = new Keyframe(position.x, position.y, 0f, 0f);
        }
        return new AnimationCurve(keyframes);
    }
}
