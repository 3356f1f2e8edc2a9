/*
 * When any body with a Rigidbody2D hits it, plays the bounce clip at a randomized pitch, launches
 * the body along the reversed first contact normal at bounceStrength, and then fires onBounce.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bouncy : MonoBehaviour
{
    public AudioClip bounceSound;
    public float pitchVary;
    private AudioSource sounds;
    public float bounceStrength;
    public UnityEvent onBounce;

    private void Awake()
    {
        sounds = GetComponent<AudioSource>();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Rigidbody2D rb = collision.gameObject.GetComponent<Rigidbody2D>();

        if (rb != null)
        {
            sounds.Stop();

            sounds.clip = bounceSound;
            sounds.pitch = 1 + Random.Range(-pitchVary, pitchVary);
            sounds.Play();

            // Normalizing makes the outgoing speed exactly bounceStrength, whatever the incoming
            // speed.
            Vector2 bounceVector = -collision.contacts[0].normal;
            bounceVector = bounceVector.normalized;
            rb.velocity = bounceStrength * bounceVector;

            if (onBounce != null)
                onBounce.Invoke();

        }
    }
}
