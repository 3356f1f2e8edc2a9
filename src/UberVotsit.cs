/*
 * Runs the final boss. It rises from below with a laugh and screen shake, which a B press can
 * shorten, then dialogue, music and its attack scripts start. Its sideways swing widens as health
 * falls. At midSceneHealth it drops stars, freezes sideways motion, turns off scripts and child
 * spawners, kills every enemy and plays a mid-fight scene. Afterwards it restores all of these.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UberVotsit : MonoBehaviour
{
    public SineCosine sineMovement;

    public Enemy enemyScript;

    public float maxDistance;

    private int maxHealth;

    public MonoBehaviour[] scriptsToActivate;

    public float yStart;
    public float upSpeed;

    public DialogueController.Dialogue[] startScene;

    public int midSceneHealth;
    public DialogueController.Dialogue[] midScene;

    public AudioClip bossMusic;

    public AudioSource laughterSource;

    private Spawner[] spawners;
    private EnemySpawningHands[] spawningHands;

    public int starsToDrop;
    public GameObject star;

    float xSpeed;

    private void Start()
    {
        xSpeed = sineMovement.speed.x;
        spawners = GetComponentsInChildren<Spawner>();
        spawningHands = GetComponentsInChildren<EnemySpawningHands>();
        maxHealth = enemyScript.health;

        EnableScripts(false);

        StartCoroutine(UberVotsitSequence());
    }

    private void Update()
    {
        // Swing width is maxDistance times the fraction of health lost, e.g. maxDistance 6 at half
        // health gives 3, and 0 at full health.
        float healthPercent = (float)enemyScript.health / maxHealth;
        sineMovement.distance.x = maxDistance - (maxDistance * healthPercent);
    }

    private void EnableScripts(bool enable = true)
    {
        foreach (MonoBehaviour m in scriptsToActivate)
        {
            m.enabled = enable;
        }
    }

    private void EnableSpawners(bool enable = true)
    {
        foreach(Spawner s in spawners)
        {
            s.active = enable;
        }

        foreach (EnemySpawningHands s in spawningHands)
        {
            s.active = enable;
        }
    }

    private void DropStars()
    {
        for(int i = 0; i < starsToDrop; i++)
        {
            Instantiate(star, transform.position, Quaternion.identity);
        }
    }

    private IEnumerator UberVotsitSequence()
    {
        Player.instance.state = Player.State.Cutscene;

        yield return new WaitForSeconds(2f);

        laughterSource.Play();
        ScreenShake.shake = new Vector3(0.2f, 40f, 11f);

        float startWaitTime = Time.time;

        // Waits up to 3 seconds; a B press ends it early, after one more frame, so the rise loop
        // starts on a later frame than the press.
        while(Time.time - startWaitTime < 3f)
        {
            if (ReadControls.bPress)
            {
                yield return null;
                break;
            }
            yield return null;
        }

        bool skipped = false;

        while (transform.position.y < yStart)
        {
            Vector3 pos = transform.position;
            pos.y = Mathf.MoveTowards(pos.y, yStart, upSpeed * Time.deltaTime);
            transform.position = pos;

            // A B press once the boss is above y -17.25 skips it to 3 units below yStart and seeks
            // the laughter to 4.25 seconds before the clip's end, then pauses a second before the
            // last climb.
            if (!skipped && ReadControls.bPress && transform.position.y > -17.25f)
            {
                pos.y = yStart - 3f;
                laughterSource.time = laughterSource.clip.length - 4.25f;
                transform.position = pos;
                skipped = true;
                yield return new WaitForSeconds(1f);
            }

            yield return null;
        }

        ScreenShake.shake = Vector3.zero;

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(startScene, 0.5f));

        Player.instance.state = Player.State.Normal;

        MusicPlayer.instance.Play(bossMusic, true);

        EnableScripts(true);

        while(enemyScript.health > midSceneHealth)
        {
            yield return null;
        }

        DropStars();

        // Zero x speed holds the sideways swing during the scene; the xSpeed saved in Start
        // restores it afterwards.
        sineMovement.speed.x = 0f;

        EnableScripts(false);
        EnableSpawners(false);

        // One frame passes between turning the spawners off and killing every enemy.
        yield return null;

        Enemy.KillEveryEnemy();

        Player.instance.state = Player.State.Cutscene;

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(midScene, 0.5f));

        Player.instance.state = Player.State.Normal;

        EnableSpawners(true);
        EnableScripts(true);

        sineMovement.speed.x = xSpeed;
    }
}
