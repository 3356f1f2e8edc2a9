/*
 * Moves spikes up and down forever on fixed timers through an animator bool, playing the matching
 * sound only while the spikes are visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpDownSpikes : MonoBehaviour {
    public Animator anim;
    public float secondsUp = 1;
    public float secondsDown = 1;
    public bool startDown = false;
    public AudioClip upSound;
    public AudioClip downSound;
    public SpriteRenderer render;

    void Start() {
        StartCoroutine(UpDown());
    }

    IEnumerator UpDown() {
        // With startDown set, one extra down phase runs before the loop, which offsets this trap
        // from traps that start up.
        if(startDown) {
            anim.SetBool("up", false);
            PlaySoundIfVisible(downSound);
            yield return new WaitForSeconds(secondsDown);
        }

        while(true) {
            anim.SetBool("up", true);
            PlaySoundIfVisible(upSound);
            yield return new WaitForSeconds(secondsUp);
            anim.SetBool("up", false);
            PlaySoundIfVisible(downSound);
            yield return new WaitForSeconds(secondsDown);
        }
    }

    void PlaySoundIfVisible(AudioClip theSound) {
        // Renderer.isVisible is true while any camera renders the sprite.
        if(render.isVisible)
            GeneralAudio.Play(theSound);
    }
}
