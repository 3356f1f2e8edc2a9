/*
 * Runs a boss fight as a series of spliced enemies. After an opening dialogue, each round slides
 * two source enemies in from both sides and plays the splice. It runs the machine's movement
 * scripts for a second, then drops the combined enemy with all its scripts off and on a background
 * sorting layer until it leaves the machine. Its scripts then turn on, and the round waits until
 * that object is destroyed. After numberToDefeat rounds, EndScene plays the closing dialogue, runs
 * one character off screen and invokes BossDefeated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SpliceEnemies : MonoBehaviour
{
    public Transform leftEnemy;
    public Transform rightEnemy;
    public float speedInTubes;

    /// <summary>
    /// Enabled only for the one second after each splice, and off otherwise.
    /// </summary>
    public MonoBehaviour[] machineMovement;

    [System.Serializable]
    public struct spliceEnemy
    {
        public GameObject enemy1;
        public GameObject enemy2;
        public GameObject splicedEnemy;
        /// <summary>
        /// Chooses how the new enemy leaves the machine: flying ones are moved down here, others
        /// are waited on until their y drops to -2.75 or below.
        /// </summary>
        public bool flyingEnemy;
    }
    public spliceEnemy[] splicedEnemies;

    public int numberToDefeat;

    public AudioClip bossMusic;
    public AudioSource sounds;
    public AudioClip spliceSound;
    public AudioClip dropSound;

    public UnityEvent BossDefeated;

    public Transform votsit;
    public float votsitRunSpeed;
    public AudioClip levelMusic;

    public DialogueController.Dialogue[] openingScene;

    public DialogueController.Dialogue[] closingScene;
    public DialogueController.Dialogue machineLine;

    public Animator screenAnimator;

    public void StartBoss()
    {
        StartCoroutine(Splice());
    }

    private IEnumerator Splice()
    {
        yield return new WaitForSeconds(2f);

        Player.instance.state = Player.State.Cutscene;
        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingScene, 0.5f));
        Player.instance.state = Player.State.Normal;

        MusicPlayer.instance.Play(bossMusic, true);

        int numberDefeated = 0;

        List<int> enemyList = new List<int>();

        // Builds two shuffled copies of the indices, each block shuffled on its own.
        // numberToDefeat must not exceed the list's length.
        for (int j = 0; j < 2; j++)
        {
            for (int i = 0; i < splicedEnemies.Length; i++)
            {
                enemyList.Add(i);
            }
            for (int i = j * splicedEnemies.Length; i < (j + 1) * splicedEnemies.Length; i++)
            {
                int temp = enemyList[i];
                int randomIndex = Random.Range(i, enemyList.Count);
                enemyList[i] = enemyList[randomIndex];
                enemyList[randomIndex] = temp;
            }
        }

        while (numberDefeated < numberToDefeat)
        {
            // Rounds take indices in list order, so the first splicedEnemies.Length rounds use
            // each entry once before any repeats.
            int enemyToCreate = enemyList[numberDefeated];

            splicedEnemies[enemyToCreate].enemy1.SetActive(true);
            splicedEnemies[enemyToCreate].enemy2.SetActive(true);
            screenAnimator.SetBool("Splicing", true);

            // Both sources start 18.5 units from the centre and close to 2.5, e.g. at speedInTubes
            // 8 the 16 units take 2 seconds.
            float distance = 18.5f;

            while (distance > 2.5f)
            {
                distance = Mathf.MoveTowards(distance, 0, speedInTubes * Time.deltaTime);
                // The right enemy sits at +distance and the left at -distance, both keeping the
                // right one's y and z.
                Vector3 enemyPos = rightEnemy.localPosition;
                enemyPos.x = distance;
                rightEnemy.localPosition = enemyPos;
                enemyPos.x = -distance;
                leftEnemy.localPosition = enemyPos;
                yield return null;
            }

            splicedEnemies[enemyToCreate].enemy1.SetActive(false);
            splicedEnemies[enemyToCreate].enemy2.SetActive(false);

            sounds.clip = spliceSound;
            sounds.Play();

            EnableMovement(true);
            yield return new WaitForSeconds(1f);
            EnableMovement(false);

            sounds.Stop();
            sounds.clip = dropSound;
            sounds.Play();

            GameObject newEnemy = Instantiate(splicedEnemies[enemyToCreate].splicedEnemy, transform.position, Quaternion.identity);
            SpriteRenderer[] newEnemySprites = newEnemy.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in newEnemySprites)
            {
                // Drawn on the MidBG sorting layer while it leaves the machine, and switched back
                // to Default below.
                sr.sortingLayerName = "MidBG";
            }

            // Disables every MonoBehaviour on the enemy and its children so none of them runs
            // before it has left the machine.
            EnableScripts(newEnemy, false);

            if (splicedEnemies[enemyToCreate].flyingEnemy)
            {
                yield return StartCoroutine(MoveFlyingEnemy(newEnemy.transform, newEnemy.transform.position + -Vector3.up * 5f));
            }
            else
            {
                while (newEnemy.transform.position.y > -2.75f)
                {
                    yield return null;
                }
            }

            foreach (SpriteRenderer sr in newEnemySprites)
            {
                sr.sortingLayerName = "Default";
            }

            screenAnimator.SetBool("Splicing", false);

            EnableScripts(newEnemy, true);

            // A destroyed Unity object compares equal to null, so this waits until the spliced
            // enemy is gone.
            while(newEnemy != null)
            {
                yield return null;
            }

            numberDefeated++;
        }

        StartCoroutine(EndScene());
    }

    private void EnableMovement(bool enable)
    {
        foreach(MonoBehaviour m in machineMovement)
        {
            m.enabled = enable;
        }
    }

    private void EnableScripts(GameObject theObject, bool enable)
    {
        foreach (MonoBehaviour m in theObject.GetComponentsInChildren<MonoBehaviour>())
        {
            m.enabled = enable;
        }
    }

    private IEnumerator MoveFlyingEnemy(Transform enemy, Vector3 toPosition)
    {
        float startTime = Time.time;
        // Stops at the target or after 0.75 seconds, whichever is first; at 6 units per second
        // that covers at most 4.5 of the 5 units.
        while (Vector3.Distance(enemy.position, toPosition) > Mathf.Epsilon)
        {
            if (Time.time - startTime >= 0.75f)
                break;
            enemy.position = Vector3.MoveTowards(enemy.position, toPosition, 6f * Time.deltaTime);
            yield return null;
        }
    }

    private IEnumerator EndScene()
    {
        yield return new WaitForSeconds(4f);

        MusicPlayer.instance.Play(levelMusic, true);

        Player.instance.state = Player.State.Cutscene;

        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(closingScene, 0f));
        Player.instance.state = Player.State.Normal;

        // Runs the character 3 units right at votsitRunSpeed with random vertical jitter of up to
        // 3 units per second, then hides its sprite.
        float votsitPos = votsit.transform.position.x;
        while (votsit.transform.position.x < votsitPos + 3f)
        {
            votsit.transform.position += Vector3.right * votsitRunSpeed * Time.deltaTime;
            votsit.transform.position += Vector3.up * Random.Range(-3f, 3f) * Time.deltaTime;
            yield return null;
        }
        votsit.GetComponent<SpriteRenderer>().enabled = false;

        yield return StartCoroutine(DialogueController.instance.PlayDialogue(machineLine, true));

        // Raised only after the machine's final line has finished.
        BossDefeated.Invoke();
    }
}
