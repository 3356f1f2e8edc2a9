/*
 * Scripts the Nightshade encounter from NightshadeStart to the end screen: boss bar, opening
 * dialogue, cloak reveal and music, and an optional incoming-call exchange. It then sets
 * nightshade.active and waits. After NightshadeDefeated, it sets nightshade.defeated, lifts the
 * boss toward the camera's height, plays the defeat dialogue, flies it off to the right, destroys
 * it and shows the unlock screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nshade1 : MonoBehaviour
{
	public Nightshade nightshade;
	public Animator animator;
	public AudioClip introMusic;
	public AudioClip fightMusic;

	public DialogueController.Dialogue[] openingSceneA;
	public DialogueController.Dialogue[] openingSceneB;
	public DialogueController.Dialogue[] defeatedSceneA;
	public DialogueController.Dialogue[] defeatedSceneB;

	public bool shiggCall;
    public GameObject incomingCall;
	public AudioClip phoneSound, onSound, offSound;
	public DialogueController.Dialogue[] shiggCallSceneA, shiggCallSceneB, shiggCallSceneC;

	private bool defeated;

	public BossHealthBar bossHealthBar;
	private AudioSource fxAudio;

    public bool slowExit;
	public MiniBossScreen miniBossScreen;

	/// <summary>
	/// Must run before the sequence: fxAudio is the player's AudioSource, used for every call
	/// sound.
	/// </summary>
	public void NightshadeStart()
	{
		fxAudio = Player.instance.GetComponent<AudioSource>();
		StartCoroutine(NightshadeSequence());
	}

	private IEnumerator NightshadeSequence()
	{
        //Display boss bar
        bossHealthBar.enabled = true;
        //Start Cutscene;
        Player.instance.state = Player.State.Cutscene;
		//Intro speech
        yield return new WaitForSeconds(2);
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingSceneA, 0));
		//Reveal Nightshade and battle UI
		animator.SetBool("cloakthrown", true);
		//Play boss music
		MusicPlayer.instance.Play(introMusic, true);
		//More Dialogue
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingSceneB, 0));

        
        if(shiggCall)
        {
			// The ringing runs alongside the call dialogue. Deactivating incomingCall after the
			// first scene stops its blinking, and the on and off sounds mark the next two scenes.
			StartCoroutine(IncomingCall());
			yield return new WaitForSeconds(.75f);
			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(shiggCallSceneA, 0));
			incomingCall.SetActive(false);
			fxAudio.PlayOneShot(onSound);

			yield return new WaitForSeconds(.125f);

			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(shiggCallSceneB, .5f));
            fxAudio.PlayOneShot(offSound);

			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(shiggCallSceneC, .5f));
        }

		//End cutscene
		Player.instance.state = Player.State.Normal;
		MusicPlayer.instance.Play(fightMusic, true);
        yield return new WaitForSeconds(.5f);
        //Turn nightshade fight on!
        nightshade.active = true;

		// Polls each frame until NightshadeDefeated sets the flag.
		while (!defeated)
		{
			yield return null;
		}

		nightshade.defeated = true;

		//Start defeated Cutscene
		Player.instance.state = Player.State.Cutscene;

		MusicPlayer.instance.Play(introMusic, true);

		//Rise Nightshade above screen
        Transform nightshadeTransform = nightshade.transform;
        float targetYPos = Camera.main.transform.position.y - 1.5f;
		// MoveTowards lands exactly on targetYPos, so the exact comparison ends the loop; the
		// target is 1.5 units below the camera's centre.
		while (nightshadeTransform.position.y != targetYPos)
		{
            nightshadeTransform.position = Vector3.MoveTowards(nightshadeTransform.position, new Vector3(nightshadeTransform.position.x, targetYPos, nightshadeTransform.position.z), 10 * Time.deltaTime);
            yield return null;
		}
        //Start defeated speech
        yield return new WaitForSeconds(.5f);
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(defeatedSceneA, .5f));
		//Play defeated effect on Nightshade
		nightshade.facePlayerScript.enabled = false;
		// The boss is flipped, and with face-player off it keeps that facing. It then climbs right
		// until it is 20 units past the camera's centre, at 15 and 3 units per second with
		// slowExit, or 34 and 8.5 without.
		nightshadeTransform.localScale = new Vector3(-1, 1, 1);
		while (nightshadeTransform.position.x < Camera.main.transform.position.x + 20)
		{
            nightshadeTransform.position += Vector3.right * (slowExit ? 15 : 34) * Time.deltaTime;
            nightshadeTransform.position += Vector3.up * (slowExit ? 3 : 8.5f)* Time.deltaTime;
			yield return null;

		}
		Destroy(nightshade.gameObject);

		//[Speed up and Exit Nightshade]
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(defeatedSceneB, .5f));
		//End Boss Cutscene
		Player.instance.state = Player.State.Normal;
        //Show unlocked screen
        miniBossScreen.EndBossScreen();
	}

	public void NightshadeDefeated()
	{
        defeated = true;
	}
    private IEnumerator IncomingCall()
    {
        incomingCall.SetActive(true);
        fxAudio.PlayOneShot(phoneSound);
        SpriteRenderer incomingSprite = incomingCall.GetComponent<SpriteRenderer>();
        // Five toggles, 0.125 s apart, ringing each time the sprite turns back on. Once
        // incomingCall is deactivated the toggling stops, and the sprite ends hidden either way.
        for (int i = 0; i < 5; i++)
        {
			if (incomingCall.activeSelf)
			{
				incomingSprite.enabled = !incomingSprite.enabled;
				if (incomingSprite.enabled)
				{
					fxAudio.PlayOneShot(phoneSound);
				}
			}
            yield return new WaitForSeconds(.125f);
        }
		incomingSprite.enabled = false;
    }
}
