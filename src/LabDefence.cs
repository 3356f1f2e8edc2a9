/*
 * Controls a beam-firing boss guarded by turrets. When the camera comes within 15 units, the intro
 * starts the music, health bar and spawners, and a second later plays dialogue without pausing the
 * player. While active and alive, Update starts a beam cycle every beamInterval seconds: a
 * two-second charge, then the beam object on for two seconds, with spawners off around it. Once
 * health is zero, every frame stops the cycle, hides the beam and turns the spawners off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LabDefence : MonoBehaviour
{
    private float activatePosX;
    private bool startedIntro = false;

    private bool active;

    public Spawner[] spawners;

    private Enemy enemyScript;
    public GameObject beam;
    private Collider2D beamCollision;
    public Animator animator;

    private Coroutine beamFireCo;
    public AudioClip chargeSound;
    public AudioClip fireSound;
    public AudioClip tone;
    public AudioSource beamSounds;
    public float beamInterval;
    private float lastBeamFire;
    private bool beamFiring;

    public SpriteRenderer forcefieldSprite;

    private int turretsDestroyed;

    public ShmupDialogue.Scene introScene;

    public AudioClip bossMusic;

    private void Awake()
    {
        enemyScript = GetComponent<Enemy>();
        activatePosX = transform.position.x - 15f;
        beamCollision = beam.GetComponent<Collider2D>();
    }

    private void Update()
    {
        if (active)
        {
            // lastBeamFire is stamped when a charge starts, so the interval counts from the
            // previous charge, and beamFiring blocks overlap with the roughly four-second cycle.
            if (!beamFiring && enemyScript.health > 0 && Time.time - lastBeamFire >= beamInterval)
            {
                beamFireCo = StartCoroutine(FireBeam());
                lastBeamFire = Time.time;
            }
            if(enemyScript.health > 0)
            {
                if (beamFiring)
                {
                    // Lerping by 2 * deltaTime each frame eases the forcefield toward magenta
                    // during a cycle; it snaps back to white between cycles.
                    forcefieldSprite.color = Color.Lerp(forcefieldSprite.color, Color.magenta, 2f * Time.deltaTime);
                }
                else
                {
                    forcefieldSprite.color = Color.white;
                }
            }
        }
        else
        {
            if (!startedIntro && Camera.main.transform.position.x >= activatePosX)
            {
                StartCoroutine(IntroScene());
                startedIntro = true;
            }
        }

        if (enemyScript.health <= 0)
        {
            if(beamFireCo != null)
                StopCoroutine(beamFireCo);
            beam.SetActive(false);
            ActivateSpawners(false);
        }
    }

    private IEnumerator IntroScene()
    {
        MusicPlayer.instance.Play(bossMusic, true);

        GetComponent<BossHealthBar>().enabled = true;

        yield return new WaitForSeconds(0.5f);

        ActivateSpawners(true);
        active = true;

        yield return new WaitForSeconds(1f);

        StartCoroutine(ShmupDialogue.instance.PlayDialogueScene(introScene));
    }

    public void TurretDestroyed()
    {
        // Each turret removes 160 health but leaves at least 2, e.g. 300 becomes 140 and 100
        // becomes 2.
        enemyScript.health = Mathf.Max(enemyScript.health - 160, 2);
        turretsDestroyed++;

        // From the fourth turret on, beams come every 5 seconds and health is capped at 100.
        if (turretsDestroyed >= 4)
        {
            beamInterval = 5f;
            if (enemyScript.health > 100)
                enemyScript.health = 100;
        }
    }

    private IEnumerator FireBeam()
    {
        beamFiring = true;
        // Before four turrets are down the spawners stop as the charge begins; afterward they keep
        // running until the beam fires.
        if (turretsDestroyed < 4)
        {
            ActivateSpawners(false);
        }
        if (!Options.noFlicker)
        {
            animator.SetBool("Charging", true);
        }
        beamSounds.clip = chargeSound;
        beamSounds.Play();
        yield return new WaitForSeconds(2f);
        ActivateSpawners(false);
        beam.SetActive(true);
        beamSounds.Stop();
        beamSounds.clip = fireSound;
        beamSounds.Play();
        ScreenShake.preset = ScreenShake.Presets.BossKilled;
        yield return new WaitForSeconds(2f);
        animator.SetBool("Charging", false);
        beam.SetActive(false);
        beamSounds.PlayOneShot(tone);
        Scrolling.autoscrollSpeed = 0.2f;
        ScreenShake.shake = Vector3.zero;
        beamFiring = false;
        ActivateSpawners(true);
    }

    private void ActivateSpawners(bool active)
    {
        foreach(Spawner s in spawners)
        {
            s.active = active;
        }
    }
}
