/*
 * Each frame, a player at or below the lava who is riding nothing is pushed up at upwardForce and
 * takes 3 damage unless invincibility remains.
 */
using UnityEngine;

public class Lava : MonoBehaviour
{
    public float upwardForce;
    public PlayerDamage damageScript;
    public PlayerMovement movementScript;
	
	void Update ()
    {
        if (movementScript.ridingObject == null && Player.instance.transform.position.y <= transform.position.y)
        {
            Player.instance.body.velocity = new Vector2(Player.instance.body.velocity.x, upwardForce);

            if (damageScript.invincible <= Mathf.Epsilon)
            {
                damageScript.TakeDamage(3, true);
            }
        }
	}
}
