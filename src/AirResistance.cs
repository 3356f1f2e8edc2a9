/*
 * Pushes each non-trigger collider staying inside this trigger to the left at force units per
 * second.
 */
using UnityEngine;

public class AirResistance : MonoBehaviour {
    public float force;

    void OnTriggerStay2D(Collider2D other)
    {
        if (!other.isTrigger)
            other.transform.position += Vector3.left * force * Time.fixedDeltaTime;
    }
}
