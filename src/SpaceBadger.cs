/*
 * Runs a walking boss that steps toward the player and a three-phase scripted sequence. FootDown
 * shakes the screen and plays the stomp, then either holds still or calls ResumeWalking; FootUp
 * ends acceleration, so the boss only speeds up between those two calls. SpaceBadgerSequence
 * starts when the boss is within 7 units of the camera. It then waits for health to fall to
 * addGunAtHP to arm the gun, and to destroyHeadAtHP to blow off the head. Each scene turns the
 * child spawners off and holds the player in cutscene state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceBadger : MonoBehaviour
{
    public AudioClip bossMusic;

    public float startX;
    public float walkSpeed;
    private float currentSpeed;
    public float acceleration;
    private bool accelerating;
    public AudioSource sounds;
    public AudioClip stompSound;

    public Animator anim;

    public Enemy enemyScript;

    public DialogueController.Dialogue[] openingScene;

    public DialogueController.Dialogue[] gunScene;
    public GameObject gun;
    public int addGunAtHP;

    public DialogueController.Dialogue[] headExplodeScene;
    public GameObject head;
    public int destroyHeadAtHP;
    public GameObject headExplosion;
    public GameObject sparks;

    bool fast;
    
    public Spawner bombPoops;

    Spawner[] spawners;

    /// <summary>
    /// Walk direction, +1 or -1 toward the player, set in ResumeWalking; it is 0 until the first
    /// call, so Update moves nothing before then.
    /// </summary>
    int dir;

    /// <summary>
    /// True while the boss waits near the player or through a scene; FootDown then sets the
    /// animation speed to 0 instead of stepping again.
    /// </summary>
    bool stopped;

    public BossHealthBar bossHealthBar;

    private void Awake()
    {
        EnableSpawners(false);
    }

    public void StartBoss()
    {
        EnableSpawners(false);
        anim.enabled = true;
        StartCoroutine(SpaceBadgerSequence());
        bossHealthBar.enabled = true;
    }

    private void Update()
    {
        // Speed ramps toward walkSpeed while accelerating and back to zero after FootUp, changing
        // by acceleration units per second each second.
        currentSpeed = Mathf.MoveTowards(currentSpeed, accelerating ? walkSpeed : 0f, acceleration * Time.deltaTime);

        transform.position += Vector3.right * dir * currentSpeed * Time.deltaTime;

        // Bombs drop only while the player is more than 4 units right of the boss and in normal
        // state.
        bombPoops.active = Player.instance.transform.position.x > transform.position.x + 4f && Player.instance.state == Player.State.Normal;

        // Restarts walking once the player is over 5 units away; ResumeWalking itself refuses
        // within 5 units.
        if (stopped && Mathf.Abs(transform.position.x - Player.instance.transform.position.x) > 5f && Player.instance.state == Player.State.Normal)
        {
            ResumeWalking();
        }
    }

    public void FootDown()
    {
        ScreenShake.preset = ScreenShake.Presets.Stomp;

        sounds.Stop();
        sounds.clip = stompSound;
        sounds.Play();

        if (stopped)
        {
            anim.SetFloat("Speed", 0f);
        }
        else
            ResumeWalking();
    }

    public void ResumeWalking()
    {
        stopped = false;

        if (Mathf.Abs(transform.position.x - Player.instance.transform.position.x) < 5f)
        {
            stopped = true;
            return;
        }

        // The speed-up happens once, multiplying walkSpeed by 14 and acceleration by 16, e.g. a
        // walkSpeed of 0.5 becomes 7.
        if(!fast && enemyScript.health <= destroyHeadAtHP)
        {
            walkSpeed *= 14f;
            acceleration *= 16f;
            fast = true;
        }

        dir = (int)Mathf.Sign(Player.instance.transform.position.x - transform.position.x);

        // The animation speed is the negated direction, four times that when fast, e.g. walking
        // right while fast gives -4.
        anim.SetFloat("Speed", fast ? -dir * 4 : -dir);
        currentSpeed = 0f;
        accelerating = true;
    }

    public void FootUp()
    {
        accelerating = false;
    }

    private IEnumerator SpaceBadgerSequence()
    {
        Player.instance.state = Player.State.Cutscene;

        while(Mathf.Abs(transform.position.x - Camera.main.transform.position.x) > 7f)
        {
            yield return null;
        }

        stopped = true;

        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingScene, 0.5f));
        Player.instance.state = Player.State.Normal;

        MusicPlayer.instance.Play(bossMusic, true);

        yield return new WaitForSeconds(1f);

        EnableSpawners(true);
        // The gun's own spawner stays off in the first phase even though EnableSpawners just
        // turned on every child spawner.
        gun.GetComponentInChildren<Spawner>().active = false;

        ResumeWalking();

        while (enemyScript.health > addGunAtHP)
        {
            yield return null;
        }

        EnableSpawners(false);
        stopped = true;

        Player.instance.state = Player.State.Cutscene;

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(gunScene, 0.5f));

        Player.instance.state = Player.State.Normal;

        EnableSpawners(true);
        ResumeWalking();
        gun.GetComponent<SpriteRenderer>().sortingOrder = 37;
        gun.GetComponent<TrackingGun>().enabled = true;

        gun.GetComponentInChildren<Spawner>().active = true;

        while (enemyScript.health > destroyHeadAtHP)
        {
            yield return null;
        }

        EnableSpawners(false);
        stopped = true;

        Player.instance.state = Player.State.Cutscene;

        yield return new WaitForSeconds(0.8f);

        Instantiate(headExplosion, head.transform.position, Quaternion.identity);
        Destroy(head);
        sparks.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(headExplodeScene, 0.5f));

        Player.instance.state = Player.State.Normal;
        EnableSpawners(true);
        ResumeWalking();
        // Halves the gun spawner's breakLength for the last phase, e.g. 2 becomes 1.
        gun.GetComponentInChildren<Spawner>().breakLength /= 2f;
    }

    private void EnableSpawners(bool enable)
    {
        foreach (Spawner s in GetComponentsInChildren<Spawner>())
        {
            s.active = enable;
        }
    }
}
