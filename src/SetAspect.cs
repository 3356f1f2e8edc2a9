/*
 * Each frame, logs a zoom figure worked out from the screen's height-to-width ratio and changes
 * nothing else.
 */
using UnityEngine;

public class SetAspect : MonoBehaviour
{
    public float width;
    public int standardZoom;

    void Update()
    {
        float scr = (float)Screen.height / (float)Screen.width;
        // For 1920 × 1080 the ratio is 0.5625. With width 16 and standardZoom 10 this logs 10 +
        // round(10 − 9) = 11.
        Debug.Log(standardZoom + Mathf.RoundToInt(standardZoom - width * scr));
    }
}
