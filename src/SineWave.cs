/*
 * Offsets the object vertically by a curve sampled over time or over its x position, optionally
 * drifting left at xSpeed. When startOnScreenEntry is set, movement waits until the object lies
 * within the enlarged camera bounds. BossKilled can swap in alternative speed and distance values.
 */
using System;
using UnityEngine;

public class SineWave : MonoBehaviour
{
    //Public fields
    public AnimationCurve wave;
    public float speed;
    public float distance;
    public bool randomizeStart;
    public bool useXPos;
    public bool lockYPos;
    public bool animatorYPos;
    public bool startOnScreenEntry = true;
    public Vector2 screenEntryOffset = Vector2.one;
    public float xSpeed;

    public bool changeOnBossDeath;
    public float speedOnDeath;
    public float distanceOnDeath;

    [HideInInspector]
    public float startTime;
    public float startAt;

    //Non-public fields
    private float startPoint;
    private float startYPos;
    private bool active;
    private CameraController scrollScript;

    private void Awake() {
        scrollScript = Camera.main.GetComponent<CameraController>();

        // The local y captured once here is the baseline used by lockYPos.
        startYPos = transform.localPosition.y;
    }

    private void OnEnable() {
        // Each enable resets the time origin and the curve phase, which is either random in 0..1
        // or startAt.
        startTime = Time.time;
        if (randomizeStart)
            startPoint = UnityEngine.Random.Range(0f, 1f);
        else
            startPoint = startAt;
    }

    private void LateUpdate() {
        if (active || !startOnScreenEntry) {
            if (!GameControl.paused) {
                Vector3 pos = transform.localPosition;
                // With useXPos the curve is sampled by local x, so the shape follows horizontal
                // position instead of time.
                float movementTime = useXPos ? transform.localPosition.x : Time.time - startTime;
                if (lockYPos) {
                    pos.y = startYPos;
                }
                // Without lockYPos the offset is added to the current y each frame and
                // accumulates. With it, y is startYPos plus the curve value: a curve value of 0.5,
                // distance 2 and startYPos 3 give y = 4.
                pos.y += wave.Evaluate(startPoint + movementTime * speed) * distance;
                pos.x -= xSpeed * Time.deltaTime;
                transform.localPosition = pos;
            }
        }

        // Activation is checked after movement, so motion starts on the frame after the object
        // enters view.
        if (startOnScreenEntry) {
            var monitorBounds = scrollScript.cameraBounds;
            // Growing size widens each side by half the offset, so with (1,1) the object activates
            // 0.5 units outside the view.
            monitorBounds.size += screenEntryOffset;
            if (!active && monitorBounds.Contains(transform.position))
                active = true;
        } else {
            active = true;
        }
    }

    public void BossKilled() {
        if (changeOnBossDeath) {
            speed = speedOnDeath;
            distance = distanceOnDeath;
        }
    }
}
