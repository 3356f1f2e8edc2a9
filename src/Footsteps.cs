/*
 * Plays the player's movement sounds on one AudioSource, and each call first stops whatever that
 * source is playing.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    public AudioClip footstepSound;
    public float pitchRandomizer;
    public float basePitch;
    public AudioClip crouchSound;
    public AudioClip uncrouchSound;

    public AudioClip lookUpSound;
    public AudioClip unLookUpSound;

    public AudioClip crawlSound;
    public float crawlPitchRandomizer;
    public float crawlBasePitch;

    private AudioSource sounds;

    void Awake()
    {
        sounds = GetComponent<AudioSource>();
    }

    public void Footstep()
    {
        // Footstep and Crawl replace the source's clip and play it at a random pitch, so a new
        // step cuts off the last one.
        sounds.clip = footstepSound;
        sounds.Stop();
        // Pitch is basePitch plus or minus up to pitchRandomizer.
        sounds.pitch = basePitch + UnityEngine.Random.Range(-pitchRandomizer, pitchRandomizer);
        sounds.Play();
    }

    public void Crouch()
    {
        sounds.Stop();
        sounds.pitch = 1.0f;
        // The pose sounds play as one-shots at pitch 1, leaving the source's assigned clip as it
        // is.
        sounds.PlayOneShot(crouchSound);
    }

    public void Uncrouch()
    {
        sounds.Stop();
        sounds.pitch = 1.0f;
        sounds.PlayOneShot(uncrouchSound);
    }

    public void LookUp()
    {
        sounds.Stop();
        sounds.pitch = 1.0f;
        sounds.PlayOneShot(lookUpSound);
    }

    public void UnLookUp()
    {
        sounds.Stop();
        sounds.pitch = 1.0f;
        sounds.PlayOneShot(unLookUpSound);
    }

    public void Crawl()
    {
        sounds.clip = crawlSound;
        sounds.Stop();
        sounds.pitch = crawlBasePitch + UnityEngine.Random.Range(-crawlPitchRandomizer, crawlPitchRandomizer);
        sounds.Play();
    }
}
