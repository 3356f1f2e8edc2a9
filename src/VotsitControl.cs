/*
 * Drives the final boss sequence. StartFinalBattle plays the chamber cutscene: dialogue, a
 * building shake and pulse pitch, a whiteout, then the chamber is destroyed and votsit activated.
 * Update watches that boss: once its Enemy reports bossDying, it waits 7 seconds, then swells and
 * sinks it while sliding toward uberVotsitCenter. When both chamber and votsit are destroyed,
 * uberVotsit appears 4 seconds later and music starts 4 seconds after that.
 */
using System.Collections;
using UnityEngine;

public class VotsitControl : MonoBehaviour
{
    public GameObject votsit;
    public GameObject uberVotsit;
    public Enemy votsitScript;
    public SpriteRenderer votsitSprite;
    public float uberVotsitCenter;

    private bool isUberVotsit;
    public AudioClip preUberVotsitMusic;

    private float transformTime;
    private bool splosions;

    public DialogueController.Dialogue[] chamberScene;
    public GameObject chamber;
    public PerlinShake chamberShake;
    public float shakeIntensity;
    public float shakeBuildSpeed;
    public AudioClip buildSound;
    public AudioClip bigBadaBoom;

    public void StartFinalBattle()
    {
        StartCoroutine(VotsitChamber());
    }

    private void Update()
    {
        if (chamber == null && votsit == null && !isUberVotsit)
        {
            StartCoroutine(BringOutUberVotsit());
            isUberVotsit = true;
        }

        if (votsit != null)
        {
            if (votsitScript.bossDying)
            {
                // Zero marks the dying time as unset, so the first dying frame stores it.
                if (transformTime <= Mathf.Epsilon)
                {
                    transformTime = Time.time;
                    votsitSprite.sortingOrder = 0;
                }
                else if (Time.time >= transformTime + 7f)
                {
                    if (!splosions)
                    {
                        votsitScript.intensity = 1;
                        splosions = true;
                    }

                    // The random range -1 to 2 grows each axis by 0.5 per second on average, while
                    // the boss sinks 3.5 units and slides 0.75 units per second.
                    votsit.transform.localScale +=
                        new Vector3(Random.Range(-1f, 2f), Random.Range(-1f, 2f), 0f) * Time.deltaTime;
                    votsit.transform.position -= Vector3.up * 3.5f * Time.deltaTime;
                    Vector3 newPos = votsit.transform.position;
                    newPos.x = Mathf.MoveTowards(newPos.x, uberVotsitCenter, 0.75f * Time.deltaTime);
                    votsit.transform.position = newPos;
                }
            }
        }
    }

    private IEnumerator BringOutUberVotsit()
    {
        yield return new WaitForSeconds(4f);
        uberVotsit.SetActive(true);
        yield return new WaitForSeconds(4f);
        MusicPlayer.instance.Play(preUberVotsitMusic);
    }


    private IEnumerator VotsitChamber()
    {
        Player.instance.state = Player.State.Cutscene;
        var pulse = chamber.GetComponent<AudioSource>();
        pulse.Play();
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(DialogueController.instance.PlayDialogue(chamberScene[0]));
        // The second line is not awaited, so the shake can build while it plays.
        var dialogueCo = StartCoroutine(DialogueController.instance.PlayDialogue(chamberScene[1]));

        float startWaitTime = Time.time;
        // Waits up to 4 seconds, or until the dialogue text is empty.
        while (Time.time - startWaitTime < 4f && DialogueController.currentText != "")
        {
            yield return null;
        }

        var shakingScreen = StartCoroutine(ScreenShakeBuild());
        // Shake intensity and pulse pitch both rise by shakeBuildSpeed per second; shakeIntensity
        // 2 at speed 0.5 takes 4 s. If the dialogue empties first, intensity jumps to its target,
        // ending the loop, and pitch is raised to at least 2.5.
        while (chamberShake.intensity < shakeIntensity)
        {
            chamberShake.intensity += shakeBuildSpeed * Time.deltaTime;
            pulse.pitch += shakeBuildSpeed * Time.deltaTime;
            if (DialogueController.currentText == "")
            {
                chamberShake.intensity = Mathf.Max(chamberShake.intensity, shakeIntensity);
                pulse.pitch = Mathf.Max(pulse.pitch, 2.5f);
            }

            yield return null;
        }

        Debug.Log(pulse.pitch);

        yield return dialogueCo;
        GeneralAudio.Play(buildSound);
        yield return StartCoroutine(DialogueController.instance.PlayDialogue(chamberScene[2]));

        var whiteout = Camera.main.GetComponentInChildren<Whiteout>();
        whiteout.SlowWhiteOut();

        float waitTimeStart = Time.time;
        while (whiteout.fadingIn)
        {
            // After 0.25 s, pressing B sets the whiteout straight to white.
            if (Time.time - waitTimeStart > 0.25f && ReadControls.bPress)
            {
                whiteout.render.color = Color.white;
            }

            yield return null;
        }

        GeneralAudio.Play(bigBadaBoom);
        Destroy(chamber);
        // The building shake is stopped before the BossKilled preset takes over.
        StopCoroutine(shakingScreen);
        ScreenShake.preset = ScreenShake.Presets.BossKilled;
        votsit.SetActive(true);
    }

    private IEnumerator ScreenShakeBuild()
    {
        // The shake starts at 0.1 and, every 0.1 seconds, grows by 0.3 times that frame's
        // deltaTime.
        float screenShake = 0.1f;
        // Runs until VotsitChamber stops it.
        while (true)
        {
            ScreenShake.shake = new Vector3(screenShake, 50f, 0.4f);
            screenShake += 0.3f * Time.deltaTime;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
