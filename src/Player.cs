/*
 * Holds the player's global state and applies it each frame. During the intro and on death the
 * listed scripts are disabled; death also makes the body static and hides sprites and particle
 * emission. Start moves the player to a saved checkpoint and runs a timed intro that hands control
 * back unless a cutscene has taken over.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	/// <summary>
	/// The first Player to wake becomes the static instance; later ones leave it unchanged.
	/// </summary>
	public static Player instance;
	public MonoBehaviour[] disableScripts;
	private bool scriptsDisabled;

	public enum State {
		Normal,
		Intro,
		Cutscene,
		Dead
	}

	public State state = State.Normal;

	[HideInInspector]
	public Rigidbody2D body;

	private SpriteRenderer[] sprites;
	private bool spritesHidden;

	private ParticleSystem[] particles;

	public float introTime;

	public bool shmupMode;

	public Animator animator;

	void Awake () {
		Application.targetFrameRate = 60;
		body = GetComponent<Rigidbody2D>();
		sprites = GetComponentsInChildren<SpriteRenderer>();
		particles = GetComponentsInChildren<ParticleSystem>();
		if (instance == null) {
			instance = this;
		}
		if (shmupMode) {
			animator.SetBool("ShmupMode", true);
		}
	}

	void Start () {
		if (CheckPoint.savedData.startPoint.HasValue) {
			transform.position = CheckPoint.savedData.startPoint.Value;
		}
		StartCoroutine(IntroScreen());
	}

	void Update () {
		if (state == State.Normal || state == State.Cutscene) {
			// scriptsDisabled makes each enable or disable run once per state change rather than
			// every frame.
			if (scriptsDisabled) {
				EnableScripts(true);
				body.bodyType = RigidbodyType2D.Dynamic;
				scriptsDisabled = false;
			}
		} else {
			if (state == State.Intro && !scriptsDisabled) {
				EnableScripts(false);
				body.bodyType = RigidbodyType2D.Dynamic;
				scriptsDisabled = true;
			} else if (state == State.Dead && !scriptsDisabled) {
				EnableScripts(false);
				body.bodyType = RigidbodyType2D.Static;
				scriptsDisabled = true;
			}
		}
		if (state == State.Dead && !spritesHidden) {
			foreach (SpriteRenderer sprite in sprites) {
				sprite.enabled = false;
				foreach (ParticleSystem particle in particles)
				{
					var emit = particle.emission;
					emit.enabled = false;
				}
			}
			spritesHidden = true;
		}

		if (PauseMenu.isQuitting) {
			state = State.Cutscene;
		}
	}

	private void EnableScripts(bool enable) {
		foreach (MonoBehaviour script in disableScripts) {
			script.enabled = enable;
		}
	}

	private IEnumerator IntroScreen() {
		// A cutscene set before or during the intro is kept, because the intro only switches
		// between Intro and Normal.
		if (state != State.Cutscene) {
			state = State.Intro;
		}
		yield return new WaitForSeconds(introTime);
		if (state != State.Cutscene) {
			state = State.Normal;
		}
	}
}
