/*
 * Manages a single music source. The first instance becomes the static singleton and remembers its
 * starting clip as the level music; later copies move the singleton into the active scene and
 * destroy themselves. Play switches clips through the PlayFade coroutine, optionally fading out
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer instance;
	public static AudioSource music;
	private AudioClip levelMusic;
    private bool isFading;

    private void Awake() {
        if (instance == null) {
            instance = this;
            music = GetComponent<AudioSource>();
            levelMusic = music.clip;
        } else {
            // Moving the existing instance into the newly active scene attaches it to that scene
            // before this duplicate is destroyed.
            SceneManager.MoveGameObjectToScene(instance.gameObject, SceneManager.GetActiveScene());
            Destroy(gameObject);
        }
    }

    public void Play(AudioClip song, bool looping = true, bool fade = false) {
		// Skips a restart when the same song is already playing; calls that arrive during a fade
		// are dropped, not queued.
		if (music.clip != song || !music.isPlaying) {
            if (!isFading)
                StartCoroutine(PlayFade(song, looping, fade));
        }
	}

    IEnumerator PlayFade(AudioClip song, bool looping, bool fade){
        if (fade) {
            isFading = true;
            while (music.volume > 0f) {
                // Volume falls by 0.5 per second, so a fade from 1 takes about 2 s; volume is then
                // reset to 1 for the new clip.
                music.volume = Mathf.MoveTowards(music.volume, 0f, 0.5f * Time.deltaTime);
                yield return null;
            }
            isFading = false;
            music.Stop();

            music.volume = 1f;
        } else {
            music.Stop();
        }


		music.clip = song;
		music.loop = looping;
		music.Play();
        yield return null;
    }

    public void ResumeLevelMusic() {
        Play(levelMusic);
    }
}
