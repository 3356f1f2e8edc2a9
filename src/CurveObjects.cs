using UnityEngine;

/// <summary>
/// Rewrites every object's world position each frame, so any other movement of these objects is
/// overridden.
/// </summary>
public class CurveObjects : MonoBehaviour
{
    /// <summary>
    /// Objects are spread evenly by index: with 5 objects t is 0, 0.25, 0.5, 0.75, 1, so the first
    /// sits at startPoint and the last at endPoint.
    /// </summary>
    public Transform[] objects;
    public Transform startPoint;
    public Transform endPoint;
    public AnimationCurve curve;
    // height multiplier
    public float curveAmount;
    // animate the height
    public bool animate;
    // curve that animates the height over time
    public AnimationCurve animatedCurve;
    // animate the curveAmount or the height multiplier by this amount
    public float animateAmount;
    // animate the animation curve at this speed
    public float animateSpeed;
    // use this value to cycle the animation curve
    private float animTime;

    void Update()
    {
        // move each item in the list
        for (int i = 0; i < objects.Length; i++)
        {
            // interpolate between 0 and 1 depending on the item in the list
            float t = i / (float)(objects.Length - 1);

            // position on the line between start and end points
            Vector3 point = Vector3.Lerp(startPoint.position, endPoint.position, t);
            // angle of that line     
            float angle = Vector2.SignedAngle(Vector2.right, endPoint.position - startPoint.position);

            // height amount relative to the line
            float height = curve.Evaluate(t) * curveAmount;
            // The animated curve scales the base height, so where the base curve is zero the
            // object stays on the line. Samples past the last key follow the curve's wrap mode.
            if (animate)
            {
                // animate the height with an animation curve
                height = height * animatedCurve.Evaluate(t + animTime) * animateAmount;
            }

            // offset on a Vector2, rotated so it's perpendicular relative to the line
            Vector2 normalOffset = Quaternion.Euler(0,0, angle) * (Vector2.up * height);

            // move the object to the point on the line + the height offset
            objects[i].transform.position = point + (Vector3)normalOffset;
        }

        // cycle the animatedCurve evaluation through 0 to 1
        animTime += animateSpeed * Time.deltaTime;
    }
}
