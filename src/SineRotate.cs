using UnityEngine;

public class SineRotate : MonoBehaviour {
    public bool onlyWhenVisible = true;

    public AnimationCurve curveX;
    public AnimationCurve curveY;
    public AnimationCurve curveZ;

	public float speed;
    public float amount;

    /// <summary>
    /// Offsets are added to this rest rotation rather than the current one, so they never
    /// accumulate.
    /// </summary>
    private Vector3 normalRotation;
    private Renderer render;

    private float startTime;
	void Awake() {
        normalRotation = transform.localEulerAngles;

        // try to get the object's renderer from here or a child
        render = GetComponent<Renderer>();
        if (render == null) {
            render = GetComponentInChildren<Renderer>();
        }
    }

    private void OnEnable() {
        // Restarts every curve from time zero each time the component is enabled.
        startTime = Time.time;
    }

    void Update () {
        // just skip the update if we're not allowed to animate while not visible
        if (onlyWhenVisible && !render.isVisible) {
            // Time keeps running while hidden, so the motion resumes further along the curve
            // rather than where it stopped.
            return;
        }

        // do the animation
        Vector3 localAngles = transform.localEulerAngles;
        localAngles.x = normalRotation.x + curveX.Evaluate((Time.time - startTime) * speed) * amount;
        localAngles.y = normalRotation.y + curveY.Evaluate((Time.time - startTime) * speed) * amount;
        localAngles.z = normalRotation.z + curveZ.Evaluate((Time.time - startTime) * speed) * amount;
        transform.localEulerAngles = localAngles;
    }

}
