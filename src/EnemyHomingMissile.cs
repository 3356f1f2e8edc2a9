/*
 * Steers a 2D projectile toward the player only while the player is within radius, turning its z
 * angle by at most rotateSpeed degrees per second; outside that range it keeps its heading. Every
 * frame it sets the rigidbody velocity along its local right axis at movementSpeed.
 */
using UnityEngine;

public class EnemyHomingMissile : MonoBehaviour {
    public float radius;
    public float rotateSpeed;
    public float movementSpeed;
    public Rigidbody2D body;

	public void Update () {
		if (Vector3.Distance(transform.position, Player.instance.transform.position) <= radius) {
            float angle = Mathf.Atan2(Player.instance.transform.position.y - transform.position.y, Player.instance.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
            Vector3 eulerAngle = transform.eulerAngles;
            eulerAngle.z = Mathf.MoveTowardsAngle(eulerAngle.z, angle, rotateSpeed * Time.deltaTime);
            transform.eulerAngles = eulerAngle;
        }

        body.velocity = transform.right * movementSpeed;
    }
}
