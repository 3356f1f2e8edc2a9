/*
 * On Awake picks one clip from sounds at random and plays it when playOnAwake is set.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RandomSound : MonoBehaviour
{
    public AudioClip[] sounds;
    private AudioSource audioSource;
    public bool playOnAwake = true;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // The integer Random.Range excludes its maximum, so the index runs from 0 to Length-1, and
        // sounds needs at least one clip.
        audioSource.clip = sounds[Random.Range(0, sounds.Length)];
        if (playOnAwake)
            audioSource.Play();
    }
}
