/*
 * Plays a sound once, when the object first lies within enlarged camera bounds and, with
 * onlyWhenVisible, its child renderer is visible. Clip choice, pitch jitter and looping come from
 * the fields. With onlyWhenVisible, playback pauses while the renderer is invisible and resumes
 * when it is visible again.
 */
using UnityEngine;

public class NoiseOnAppear : MonoBehaviour {

	public AudioClip appearSound;
	public bool useRandomizer;
	public AudioClip[] randomSounds;
	public float pitchRandomizeAmount;
	AudioSource sounds;
	bool soundPlayed;
	CameraController scrollScript;
	Renderer render;
	public bool loop;
	bool paused;
	public Vector2 screenEntryOffset = Vector2.one;
	public bool onlyWhenVisible = true;
	public bool randomizeWhenLooping;
	void Awake () {
		sounds = GetComponent<AudioSource>();
		scrollScript = Camera.main.GetComponent<CameraController>();
		render = GetComponentInChildren<Renderer>();
	}

	void Update () {
		if (!soundPlayed) {
			if (!onlyWhenVisible || render.isVisible) {
				Rect scrollBounds = scrollScript.cameraBounds;
				// Growing the size keeps the min corner, so the default (1,1) adds one unit only
				// to the right and top.
				scrollBounds.size += screenEntryOffset;
				if (scrollBounds.Contains(transform.position)) {
					sounds.loop = loop;
					if (useRandomizer) {
						sounds.clip = randomSounds[Random.Range(0,randomSounds.Length)];
					} else {
						sounds.clip = appearSound;
					}
					sounds.pitch = 1 + Random.Range(-pitchRandomizeAmount,pitchRandomizeAmount);
					sounds.Play();
					soundPlayed = true;
				}
			}
		}

		if (soundPlayed && onlyWhenVisible && !render.isVisible) {
			sounds.Pause();
			paused = true;
		}
		if (paused && onlyWhenVisible && render.isVisible) {
			sounds.UnPause();
			paused = false;
		}
	}
}
