/*
 * Turns a projectile toward the nearest enemy in view. With no target it scans the camera bounds
 * each frame and locks onto the closest eligible Enemy. Once locked it rotates toward the target's
 * centre, and a destroyed target makes it scan again.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour
{
    public float radius;
    private Collider2D lockOn;
    public float rotateSpeed;
    public LayerMask layers;

    Rigidbody2D body;
    CameraController camControl;

    public bool enemyProjectile; 

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        camControl = Camera.main.GetComponent<CameraController>();
    }

    void Update()
    {
        if(lockOn == null)
        {
            // Only colliders on the chosen layers inside the camera's current bounds are
            // candidates.
            Collider2D[] colls = Physics2D.OverlapBoxAll(camControl.cameraBounds.center, camControl.cameraBounds.size, 0.0f, layers);

            Collider2D newLockOn = null;
            float closestDistance = Mathf.Infinity;
            foreach (var coll in colls)
            {
                Enemy en = coll.GetComponent<Enemy>();
                // Colliders without an Enemy, and enemies marked immune to bullets or no homing,
                // are skipped.
                if(en == null || en.immuneToBullets || en.noHoming)
                {
                    continue;
                }

                // Distance is measured to the collider's bounds centre, and the smallest one wins.
                float dist = Vector2.Distance(transform.position, coll.bounds.center);
                if(dist < closestDistance)
                {
                    newLockOn = coll;
                    closestDistance = dist;
                }
            }

            if (newLockOn != null)
            {
                lockOn = newLockOn;
            }
        }
        else
        {
            float targetAngle = Mathf.Atan2(lockOn.bounds.center.y - transform.position.y, lockOn.bounds.center.x - transform.position.x) * Mathf.Rad2Deg;

            Vector3 rot = transform.eulerAngles;
            // Turns at most rotateSpeed degrees per second, so targets behind the missile take
            // time to reach.
            rot.z = Mathf.MoveTowardsAngle(rot.z, targetAngle, rotateSpeed * Time.deltaTime);
            transform.eulerAngles = rot;
        }
    }

    public void DisableHoming()
    {
        // Disabling the component stops Update, so the current heading stays as it is.
        enabled = false;
    }
}
