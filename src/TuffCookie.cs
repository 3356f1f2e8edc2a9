/*
 * Once the camera comes within 6 units of the boss's starting x, it holds the player in a cutscene
 * for the intro dialogue. It then starts the boss music and health bar, and half a second later
 * activates the spawners. The movement script starts at a quarter of its amplitude and grows back
 * to full at 0.25 units per second once active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TuffCookie : MonoBehaviour
{
    private SineCosine movementScript;
    private Vector2 distance;

    private float activatePosX;
    private bool startedIntro = false;

    private bool active;

    public GameObject spawners;

    public ShmupDialogue.Scene introScene;

    public AudioClip bossMusic;

    private void Awake()
    {
        movementScript = GetComponent<SineCosine>();

        // Taken from the boss's x at Awake, so later movement doesn't shift the trigger point.
        activatePosX = transform.position.x - 6f;

        distance = movementScript.distance;
        movementScript.distance *= 0.25f;
    }

    private void Update()
    {
        if (active)
        {
            movementScript.distance = Vector2.MoveTowards(movementScript.distance, distance, 0.25f * Time.deltaTime);
        }
        else
        {
            if(!startedIntro && Camera.main.transform.position.x >= activatePosX)
            {
                StartCoroutine(IntroScene());
                startedIntro = true;
            }
        }
    }

    private IEnumerator IntroScene()
    {
        Player.instance.state = Player.State.Cutscene;
        yield return StartCoroutine(ShmupDialogue.instance.PlayDialogueScene(introScene));
        Player.instance.state = Player.State.Normal;

        MusicPlayer.instance.Play(bossMusic, true);

        GetComponent<BossHealthBar>().enabled = true;

        yield return new WaitForSeconds(0.5f);

        spawners.SetActive(true);
        active = true;
    }
}
