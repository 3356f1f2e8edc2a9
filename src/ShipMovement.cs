/*
 * Each frame sets the body's velocity from the control input scaled per axis, plus extraVelocity,
 * which then decays toward zero.
 */
using UnityEngine;

public class ShipMovement : MonoBehaviour
{
    public Vector2 shipMovementSpeed;
    public Rigidbody2D body;
    public Vector2 extraVelocity;

    // Update is called once per frame
    void Update()
    {
        Vector2 movement = new Vector2();

        movement.x = ReadControls.control.x * shipMovementSpeed.x;
        movement.y = ReadControls.control.y * shipMovementSpeed.y;

        body.velocity = (movement + extraVelocity);

        // Decay is 25 units per second, so an extraVelocity of 5 fades out in 0.2 seconds.
        extraVelocity = Vector2.MoveTowards(extraVelocity, Vector2.zero, 25 * Time.deltaTime);
    }
}
