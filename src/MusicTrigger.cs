/*
 * Switches the music when the player enters this trigger, by default only when approaching from
 * the left and only once.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour
{
    //Public fields
    public AudioClip music;
    public bool looping = true;
    public bool fade = true;
    public bool allowFromRight;
    public bool onlyOnce = true;


    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Player" && (allowFromRight || Player.instance.transform.position.x < transform.position.x)) {
            // A clip that is already loaded is not restarted, but an onlyOnce trigger is still
            // consumed.
            if (MusicPlayer.music.clip != music) {
                MusicPlayer.instance.Play(music, looping, fade);
            }

            if (onlyOnce) {
                Destroy(gameObject);
            }
        }
    }
}
