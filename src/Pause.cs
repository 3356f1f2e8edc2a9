/*
 * Toggles pause on the start button, ignoring presses in the first 1.25 seconds of a level or
 * while quitting. Every frame it sets the time scale, the audio pause and the pause screen from
 * GameControl.paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class Pause : MonoBehaviour {
    public GameObject pauseScreen;
    public AudioSource pauseAudio;
    public AudioClip pauseSound;
    public AudioClip resumeSound;

    public static bool disablePause;

    void Awake() {
        // This lets the pause and resume sounds play while AudioListener.pause is set.
        pauseAudio.ignoreListenerPause = true;
        disablePause = false;
    }

    void Update() {
        if(ReadControls.start && Time.timeSinceLevelLoad > 1.25f && !PauseMenu.isQuitting) {
            GameControl.paused = !GameControl.paused;
            if(GameControl.paused) {
                pauseAudio.PlayOneShot(pauseSound);
            } else {
                pauseAudio.PlayOneShot(resumeSound);
            }
        }

        Time.timeScale = GameControl.paused ? 0 : GameControl.timeScale;

        AudioListener.pause = GameControl.paused;
        pauseScreen.SetActive(GameControl.paused);
    }
}
