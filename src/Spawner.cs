/*
 * Repeatedly instantiates each prefab in prefabsToSpawn at this transform while active is set,
 * optionally only near the camera view. Update starts a single SpawnObjects coroutine, with
 * currentlyActive as the guard. The coroutine waits, then spawns in a loop with a pause after each
 * spawn and a longer break after every breakEvery spawns. Spawn sets each copy's velocity and
 * sorting order, plays a sound and raises onSpawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Spawner : MonoBehaviour {
    public bool active;
    public GameObject[] prefabsToSpawn;
    public float startWaitTime;
    public float timeBetweenSpawns;
    public bool startInstantly;
    public bool randomizeStartTime;
	public int breakEvery;
	public float breakLength;
    public Vector2 initialVelocity;
    public bool localVelocity;
    public bool yStaysTheSame;
    public bool useForwardForVelocity;
    public float forwardVelocity;
    public Vector2 randomizeVelocity;
    bool currentlyActive;
    public UnityEvent onSpawn;
    public AudioClip spawnSound;
    public AudioSource sounds;
    public bool playOneShot;
    public float pitchVaryAmount;
    public bool overrideSortingOrder;
    public int newSortingOrder;
    public bool onlyOnScreen;
    public Vector2 screenDistance;
    /// <summary>
    /// Looked up only once in Awake, and only if onlyOnScreen was set at that time.
    /// </summary>
    CameraController camController;
    public bool ignoreRotation;

    private void Awake()
    {
        if (onlyOnScreen)
        {
            camController = Camera.main.GetComponent<CameraController>();
        }
    }

    // Update is called once per frame
    void Update () {
		// currentlyActive keeps a second coroutine from starting. Deactivating the object stops
		// coroutines, OnEnable stops any left from before the script was disabled and clears
		// the flag so spawning can restart.
		if (active)
		{
			if (currentlyActive == false)
			{
				StartCoroutine(SpawnObjects());
			}
		}
	}

	IEnumerator SpawnObjects()
	{
		currentlyActive = true;
		// When active turns false the inner loop ends, and this loop goes back through the opening
		// waits. The coroutine stays running, so currentlyActive stays true and spawning resumes
		// once active is set again.
		while (gameObject.activeSelf && enabled) 
        {   
			if (!startInstantly)
				yield return new WaitForSeconds(timeBetweenSpawns);
            
            // With randomizeStartTime the delay is drawn between 0 and startWaitTime.
            yield return new WaitForSeconds(randomizeStartTime ? Random.Range(0, startWaitTime) : startWaitTime);

            int numberSpawned = 0;
            while(active)
            {
                if (onlyOnScreen)
                {
                    Rect screenRect = camController.cameraBounds;
                    // Enlarges the camera rect by screenDistance on every side. The center is set
                    // again because changing size keeps the corner fixed and would shift the rect.
                    screenRect.size += screenDistance * 2;
                    screenRect.center = camController.cameraBounds.center;

                    if (screenRect.Contains(transform.position))
                        Spawn();
                } else
                    Spawn();

                // Example with breakEvery 3: after spawns one and two the count is 1 and then 2,
                // each followed by timeBetweenSpawns, and after spawn three the count resets and
                // breakLength is waited. A breakEvery of 0 never takes a break, and 1 breaks after
                // every spawn.
                if (breakEvery == 0 || numberSpawned < breakEvery - 1)
                {
                    numberSpawned++;
                    yield return new WaitForSeconds(timeBetweenSpawns);
                }
                else
                {
                    numberSpawned = 0;
                    yield return new WaitForSeconds(breakLength);
                }
            }
		}
	}

	public void Spawn()
	{
		for (int i = 0; i < prefabsToSpawn.Length; i++)
		{
			GameObject obj = Instantiate(prefabsToSpawn[i], transform.position, ignoreRotation ? Quaternion.identity : transform.rotation);
            // A nonzero initialVelocity takes priority over useForwardForVelocity, and each prefab
            // gets its own random offset of up to randomizeVelocity per axis.
            if (initialVelocity != Vector2.zero)
            {
                Vector2 newVelocity = initialVelocity;
                newVelocity.x += Random.Range(-randomizeVelocity.x, randomizeVelocity.x);
                newVelocity.y += Random.Range(-randomizeVelocity.y, randomizeVelocity.y);

                Rigidbody2D bod = obj.GetComponent<Rigidbody2D>();
                if (localVelocity)
                {
                    // Rotates the velocity by this transform, and yStaysTheSame then puts back the
                    // unrotated y.
                    bod.velocity = transform.TransformDirection(newVelocity);
                    if (yStaysTheSame)
                    {
                        bod.velocity = new Vector2(bod.velocity.x, newVelocity.y);
                    }
                }
                else
                {
                    bod.velocity = newVelocity;
                }
            } else if (useForwardForVelocity)
            {
                // Launches along the copy's negative right axis, which is its left.
                obj.GetComponent<Rigidbody2D>().velocity = -(obj.transform.right * forwardVelocity);
            }
            if (overrideSortingOrder)
            {
                // Only the first Renderer found in the copy's hierarchy is changed.
                obj.GetComponentInChildren<Renderer>().sortingOrder = newSortingOrder;
            }
		}
        // Pitch varies by up to pitchVaryAmount either way. PlayOneShot lets spawn sounds overlap,
        // while the other branch swaps the clip and restarts it.
        if (spawnSound!=null)
        {
            if (playOneShot)
            {
                sounds.pitch = 1 + Random.Range(-pitchVaryAmount, pitchVaryAmount);
                sounds.PlayOneShot(spawnSound);
            }
            else
            {
                sounds.clip = spawnSound;
                sounds.pitch = 1 + Random.Range(-pitchVaryAmount, pitchVaryAmount);
                sounds.Play();
            }
        }
        onSpawn.Invoke();
	}

    /// <summary>
    /// This also runs on the first enable, before any Update.
    /// </summary>
    private void OnEnable()
    {
        StopAllCoroutines();
        currentlyActive = false;
    }

    /// <summary>
    /// Only ends the inner spawn loop after its current wait; the coroutine keeps running.
    /// </summary>
    public void BossKilled()
    {
        active = false;
    }
}
