/*
 * One-shot trigger that makes the player dismount a ridden object or stop hang gliding on entry,
 * and plays an optional sound when that happens.
 */
using UnityEngine;

public class DismountTrigger : MonoBehaviour
{
    //Public fields
    public AudioClip sound;
    public AudioSource sounds;

    private bool done;

    //Functions

    private void OnTriggerEnter2D(Collider2D other) {
        Debug.Log("Trigger entered by " + other.gameObject);
        if (done) {
            return;
        }

        if (other.gameObject.CompareTag("Player")) {
            PlayerMovement player = Player.instance.GetComponent<PlayerMovement>();
            if (player.ridingObject != null || player.hangGliding) {
                player.Dismount();
                if (sound != null) {
                    sounds.PlayOneShot(sound);
                }
            }
            // done is set on the first player entry even when nothing was dismounted, so the
            // trigger never acts again.
            done = true;
        }
    }

}
