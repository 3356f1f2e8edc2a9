/*
 * Runs a two-phase boss. When the camera comes within 14 units, the intro holds the player in a
 * cutscene for dialogue. It then starts the music, health bar and spawners, and Update grows the
 * movement amplitude from a quarter back to full. Once health falls to openAtHealth, Update opens
 * the shell and turns on the flamethrower. The still-running intro coroutine then plays a second
 * dialogue without pausing the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceNana : MonoBehaviour
{
    public SineCosine movementScript;
    private Vector2 distance;

    private float activatePosX;
    private bool startedIntro = false;

    private bool active;

    public GameObject spawners;

    private Enemy enemyScript;

    /// <summary>
    /// Set once health reaches openAtHealth; if that happens before the intro ends, the open-up
    /// dialogue starts straight after it.
    /// </summary>
    private bool secondPhaseActive = false;
    public int openAtHealth;

    public Transform upperShell;
    public Transform lowerShell;

    public GameObject flameThrower;

    public Vector3 upperShellTargetPos;
    public Vector3 lowerShellTargetPos;

    public ShmupDialogue.Scene introScene;

    public AudioClip bossMusic;

    public ShmupDialogue.Scene openUpScene;

    private void Awake()
    {
        enemyScript = GetComponent<Enemy>();

        activatePosX = transform.position.x - 14f;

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
            if (!startedIntro && Camera.main.transform.position.x >= activatePosX)
            {
                StartCoroutine(IntroScene());
                startedIntro = true;
            }
        }

        if (!secondPhaseActive && enemyScript.health <= openAtHealth)
        {
            OpenUp();
            flameThrower.SetActive(true);
            secondPhaseActive = true;
        }

        if (secondPhaseActive)
        {
            // Offsets the targets by a loop up to 0.25 units across and 1 unit vertically at 3
            // radians per second, about a 2.1 second period; the lower shell gets the y mirrored
            // so the shells move against each other.
            Vector3 clamShake = new Vector3(Mathf.Sin(Time.timeSinceLevelLoad * 3f) * 0.25f, Mathf.Cos(Time.timeSinceLevelLoad * 3f) * 1f, 0f);
            // Each shell moves at most 2 units per second toward its moving target, so the opening
            // is gradual rather than a jump.
            upperShell.localPosition = Vector3.MoveTowards(upperShell.localPosition, upperShellTargetPos + clamShake, 2f * Time.deltaTime);
            clamShake.y = -clamShake.y;
            lowerShell.localPosition = Vector3.MoveTowards(lowerShell.localPosition, lowerShellTargetPos + clamShake, 2f * Time.deltaTime);
        }
    }

    private void OpenUp()
    {
        // Making both shells children of this object puts their localPosition targets in the
        // boss's own space, so they follow its movement.
        upperShell.parent = transform;
        lowerShell.parent = transform;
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

        while (!secondPhaseActive)
            yield return null;

        StartCoroutine(ShmupDialogue.instance.PlayDialogueScene(openUpScene));
    }
}
