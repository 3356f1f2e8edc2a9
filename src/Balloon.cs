/*
 * Pops when the player or a bullet enters its trigger, launching the player upward at yVeloc or
 * telling the bullet to destroy itself. Stars spawn only on the first pop, because Respawn sets
 * the respawned flag. Balloons without respawn are destroyed. Others move below the camera and
 * glide back to their starting position before the SineWave motion resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Balloon : MonoBehaviour
{
    public float yVeloc;
    public GameObject particles;
    public GameObject star;
    public int minStars;
    public int maxStars;

    public bool respawn;
    public bool fastRespawn;

    private Vector3 initPos;
    private ParticleSystem pSystem;
    private SineWave sineScript;

    private bool respawned;
    private Vector2 particlePos;

    private void Awake()
    {
        initPos = transform.position;
        pSystem = particles.GetComponent<ParticleSystem>();
        sineScript = GetComponent<SineWave>();

        particlePos = particles.transform.localPosition;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Player.instance.SendMessage("Bounced");
            Player.instance.body.velocity = new Vector2(Player.instance.body.velocity.x, yVeloc);
            Pop();
        }
        else if (collision.gameObject.tag == "Bullet")
        {
            Pop();

            collision.gameObject.SendMessage("DestroyBullet", true);
        }
    }

    private void Pop()
    {
        particles.SetActive(true);
        particles.transform.parent = null;

        if (!respawned)
        {
            // Integer Random.Range excludes its maximum, so the +1 makes maxStars reachable:
            // minStars 2 and maxStars 4 give 2, 3 or 4 stars.
            int numStars = Random.Range(minStars, maxStars + 1);
            for (int i = 0; i < numStars; i++)
            {
                Instantiate(star, particles.transform.position, Quaternion.identity);
            }
        }

        if (respawn)
        {
            // Stops any rise still running from an earlier pop so two coroutines never move the
            // balloon at once; the string form matches the string StartCoroutine below.
            StopCoroutine("Respawn");

            particles.transform.parent = transform;
            particles.transform.localPosition = particlePos;
            pSystem.Clear();
            pSystem.Play();
            particles.GetComponent<AudioSource>().Play();
            StartCoroutine("Respawn");
        }
        else
        {
            Destroy(gameObject);
            // The particles were detached above, so they outlive the balloon and are removed after
            // four seconds.
            Destroy(particles, 4);
        }
    }

    IEnumerator Respawn()
    {
        sineScript.enabled = false;
        // Detaching again leaves the burst at the pop point while the balloon moves away.
        particles.transform.parent = null;

        Vector3 newPos = initPos;
        newPos.y = Camera.main.transform.position.y - 18;
        transform.position = newPos;
        GetComponent<Collider2D>().enabled = false;
        respawned = true;

        GetComponent<Collider2D>().enabled = true;

        float respawnSpeed = fastRespawn ? 9 : 2.5f;
        while (transform.position.y < initPos.y)
        {
            transform.position = Vector3.MoveTowards(transform.position, initPos, respawnSpeed * Time.deltaTime);
            yield return null;
        }

        sineScript.randomizeStart = false;
        sineScript.enabled = true;
    }
}
