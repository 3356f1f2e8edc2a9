/*
 * Replaces this object with the splosion prefab and every contents prefab when something tagged
 * Bullet hits it, then destroys itself.
 */
using UnityEngine;

public class ShootToSplode : MonoBehaviour
{
    public GameObject splosion;
    public GameObject[] contents;

    /// <summary>
    /// Any solid collision with a Bullet-tagged object sets it off.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Bullet")
        {
            Instantiate(splosion, transform.position, Quaternion.identity);
            foreach(GameObject content in contents)
            {
                Instantiate(content, transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Bullet")
        {
            Bullet bullet = coll.GetComponent<Bullet>();
            // A trigger hit counts only when the collider carries a Bullet component marked
            // piercing; any other trigger is ignored.
            if (bullet == null || !bullet.piercing)
                return;

            Instantiate(splosion, transform.position, Quaternion.identity);
            foreach (GameObject content in contents)
            {
                Instantiate(content, transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }
}
