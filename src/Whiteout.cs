/*
 * Drives a full-screen white overlay. Update keeps fading its alpha to zero unless a fade-in is
 * running. BossDeath flashes it to opaque white at once, with a sound, and SlowWhiteOut raises it
 * to opaque at fadeSpeed.
 */
using System.Collections;
using UnityEngine;

public class Whiteout : MonoBehaviour
{
    public SpriteRenderer render;
    public float fadeSpeed;
    [HideInInspector] public bool fadingIn;
    public AudioClip bossDeath;

    void Awake()
    {
        render = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (!fadingIn)
        {
            if (render.color.a > 0)
            {
                // Rebuilding the colour resets the tint to white and keeps only the alpha.
                render.color = new Color(1, 1, 1, Mathf.MoveTowards(render.color.a, 0, fadeSpeed * Time.deltaTime));
            }
        }
    }

    public void BossDeath()
    {
        render.color = Color.white;
        GetComponent<AudioSource>().PlayOneShot(bossDeath);
    }

    public void SlowWhiteOut()
    {
        StartCoroutine(SlowWhiteOutCo());
    }

    IEnumerator SlowWhiteOutCo()
    {
        // Stops Update from fading out during the fade-in. After the flag clears, the overlay
        // fades back out.
        fadingIn = true;
        while (render.color.a < 1)
        {
            render.color = new Color(1, 1, 1, Mathf.MoveTowards(render.color.a, 1, fadeSpeed * Time.deltaTime));
            yield return null;
        }
        fadingIn = false;
    }
}
