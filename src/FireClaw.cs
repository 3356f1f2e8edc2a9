/*
 * Waits until the camera comes within 15 units of the boss's starting x. It then holds the player
 * in a cutscene for the intro dialogue, starts the boss music and health bar, and half a second
 * later activates the spawners. Both movement scripts start at a quarter of their set amplitude,
 * and Update grows them back toward full once active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireClaw : MonoBehaviour
{
    public SineCosine movementScript;
    private Vector2 distance;

    public SineWave bodyMovementScript;
    private float bodyDistance;

    private float activatePosX;
    private bool startedIntro = false;

    private bool active;

    public GameObject spawners;

    public ShmupDialogue.Scene introScene;

    public AudioClip bossMusic;

    private void Awake()
    {
        activatePosX = transform.position.x - 15f;

        distance = movementScript.distance;
        movementScript.distance *= 0.25f;

        bodyDistance = bodyMovementScript.distance;
        bodyMovementScript.distance *= 0.25f;
    }

    private void Update()
    {
        if (active)
        {
            // Grows amplitude back at 0.25 units per second, e.g. 1 back to 4 takes 12 seconds.
            movementScript.distance = Vector2.MoveTowards(movementScript.distance, distance, 0.25f * Time.deltaTime);
            // The body's single-axis amplitude grows at the same 0.25 units per second.
            bodyMovementScript.distance = Mathf.MoveTowards(bodyMovementScript.distance, bodyDistance, 0.25f * Time.deltaTime);
        }
        else
        {
            // Checked only while inactive; startedIntro keeps the coroutine from starting twice
            // during the intro, before active becomes true.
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
