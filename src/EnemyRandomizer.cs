/*
 * Replaces this placeholder on start with one randomly chosen enemy prefab and an effect at its
 * position, then destroys itself.
 */
using UnityEngine;

public class EnemyRandomizer : MonoBehaviour {
	public GameObject[] enemies;
	public GameObject effect;

	void Start () {
		Instantiate(enemies[Random.Range(0,enemies.Length)],transform.position,Quaternion.identity);
		Instantiate(effect,transform.position,Quaternion.identity);
		Destroy(gameObject);
	}
}
