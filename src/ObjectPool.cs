using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of prefab copies by tag, made at start and handed out in turn, oldest first.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	[System.Serializable]
	public class Pool
	{
		public string tag;
		public GameObject prefab;
		public int size;
	}

	public static ObjectPool instance;
	public Pool[] pools;

	private Dictionary<string, Queue<GameObject>> poolDictionary = new Dictionary<string, Queue<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		foreach (Pool pool in pools)
		{
			Queue<GameObject> objects = new Queue<GameObject>();
			for (int i = 0; i < pool.size; i++)
			{
				GameObject obj = Instantiate(pool.prefab, transform.position, Quaternion.identity);
				obj.SetActive(false);
				objects.Enqueue(obj);
			}
			poolDictionary.Add(pool.tag, objects);
		}
	}

	/// <summary>
	/// Takes the oldest copy, even one still in use, and moves it to the back of the queue.
	/// </summary>
	public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation)
	{
		Queue<GameObject> objects = poolDictionary[tag];
		GameObject obj = objects.Dequeue();
		// Deactivating first makes a copy still in use start over from OnEnable.
		obj.SetActive(false);
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.SetActive(true);
		objects.Enqueue(obj);
		return obj;
	}
}
