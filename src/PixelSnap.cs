/*
 * Rounds this object's world position to a pixel grid every LateUpdate. Each axis is snapped
 * either always or only while a linked rigidbody's speed on that axis is within stillThreshold.
 */
using UnityEngine;

public class PixelSnap : MonoBehaviour
{
    //Public fields
    public bool alwaysSnapX;
    public bool alwaysSnapY;
    public int pixelsPerMeter = 16;
    public Rigidbody2D useRigidbody;
    public bool snapXWhenStill;
    public bool snapYWhenStill;
    public Vector2 stillThreshold;

    //Non-public fields
    private Vector3 relativePos;

    private void Awake() {
        relativePos = transform.localPosition;
    }

    private void LateUpdate() {
        // Restoring the unsnapped local offset first keeps rounding from accumulating across
        // frames.
        transform.localPosition = relativePos;
        if (alwaysSnapX) {
            Snap(true, false);
        }
        if (alwaysSnapY) {
            Snap(false, true);
        }
        if (useRigidbody != null) {
            if (snapXWhenStill && Mathf.Abs(useRigidbody.velocity.x) <= stillThreshold.x) {
                Snap(true, false);
            }
            if (snapYWhenStill && Mathf.Abs(useRigidbody.velocity.y) <= stillThreshold.y) {
                Snap(false, true);
            }
        }
    }

    public void Snap(bool x, bool y) {
        // At 16 pixels per meter the grid step is 0.0625, so x = 1.03 becomes round(16.48) *
        // 0.0625 = 1.0.
        float pixelSize = 1 / (float)pixelsPerMeter;
        Vector3 pos = transform.position;
        if (x) {
            pos.x = Mathf.Round(pos.x / pixelSize) * pixelSize;
        }
        if (y) {
            pos.y = Mathf.Round(pos.y / pixelSize) * pixelSize;
        }
        transform.position = pos;
    }
}
