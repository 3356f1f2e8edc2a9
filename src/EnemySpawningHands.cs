/*
 * Spawns copies of a prefab at this object's position every timeBetweenSpawns seconds, after an
 * initial startTime delay, while the active flag is set. Each cycle pauses the sine motion and
 * shakes for 0.75 seconds. It spawns only if the boss still has health, the flag is still set and
 * the player is in normal state, then resumes the sine motion. Spawned objects go into a list, and
 * the Enemy killed event removes them. Once the boss's bossDying flag is set, Update kills
 * whatever is left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawningHands : MonoBehaviour
{
    public float startTime;
    public float timeBetweenSpawns;
    [Range(0f, 0.5f)]
    public float shakeAmount;
    public GameObject enemyRandomizer;
    public PerlinShake perlinShake;
    public SineWave sineScript;
    public Enemy enemyScript;
    public bool active;
    /// <summary>
    /// Set once the kill pass has run, so Update doesn't repeat it every frame after the boss
    /// starts dying.
    /// </summary>
    private bool enemiesDestroyed;
    private List<GameObject> spawnedEnemies = new List<GameObject>();

    private void Start()
    {
        StartCoroutine(EnemySpawner());
    }

    private void Update()
    {
        if (enemyScript.bossDying && !enemiesDestroyed)
        {
            foreach (GameObject enemy in spawnedEnemies)
            {
                if (enemy != null)
                {
                    enemy.GetComponent<Enemy>().KillEnemy(true);
                }
                enemiesDestroyed = true;
            }
        }
    }

    private IEnumerator EnemySpawner()
    {
        yield return new WaitForSeconds(startTime);

        while (true)
        {
            if (active)
            {
                sineScript.enabled = false;
                float sineStopTime = Time.time;
                perlinShake.enabled = true;
                perlinShake.intensity = shakeAmount;
                yield return new WaitForSeconds(0.75f);
                perlinShake.intensity = 0f;
                perlinShake.enabled = false;
                if (active && enemyScript.health > 0 && Player.instance.state == Player.State.Normal)
                {
                    GameObject newEnemy = Instantiate(enemyRandomizer, transform.position, Quaternion.identity);
                    spawnedEnemies.Add(newEnemy);
                }
                sineScript.enabled = true;
                // Adds the seconds spent paused, 0.75 plus any frame overshoot, to the sine
                // script's start time.
                sineScript.startTime += Time.time - sineStopTime;
                yield return new WaitForSeconds(timeBetweenSpawns);
            }
            else
            {
                yield return new WaitForSeconds(0.25f);
            }
        }
    }

    private void OnEnable()
    {
        Enemy.OnEnemyKilled += EnemyKilled;
    }

    private void OnDisable()
    {
        Enemy.OnEnemyKilled -= EnemyKilled;
    }

    private void EnemyKilled(GameObject enemy)
    {
        spawnedEnemies.Remove(enemy);
    }
}
