/*
 * Each frame turns the local z angle by spinSpeed degrees per second, or, when spinSpeed is zero
 * and returnToZero is set, eases it back to 0 at 150 degrees per second.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
    public float spinSpeed;
    public bool returnToZero;

    void Update()
    {
        if (spinSpeed != 0)
        {
            Vector3 angle = transform.localEulerAngles;
            angle.z += spinSpeed * Time.deltaTime;
            transform.localEulerAngles = angle;
        } else if (returnToZero)
        {
            Vector3 angle = transform.localEulerAngles;
            // MoveTowardsAngle takes the shorter way around, so 350° heads up through 360 rather
            // than down.
            angle.z = Mathf.MoveTowardsAngle(transform.localEulerAngles.z, 0, 150 * Time.deltaTime);
            transform.localEulerAngles = angle;
        }
    }
}
