/*
 * For every physics step that an Enemy-tagged collider stays inside this trigger, sends it
 * KillEnemy with true, and an enemy with no such handler raises no error.
 */
using UnityEngine;

public class DestroyEnemyTrigger : MonoBehaviour
{
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            other.gameObject.SendMessage("KillEnemy", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
