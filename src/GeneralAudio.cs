/*
 * Keeps the last-awoken object's AudioSource statically, and each Play cuts off whatever clip it
 * was playing.
 */
using UnityEngine;

public class GeneralAudio : MonoBehaviour
{
    public static GeneralAudio instance;
    public static AudioSource sounds;

    private void Awake()
    {
        instance = this;
        sounds = GetComponent<AudioSource>();
    }

    public static void Play(AudioClip clip)
    {
        sounds.Stop();
        sounds.clip = clip;
        sounds.Play();
    }
}
