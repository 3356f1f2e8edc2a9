/*
 * Hides this renderer, then on GoGoGo flashes it numerOfFlashes times, playing its AudioSource at
 * the end of each visible interval.
 */
using System.Collections;
using UnityEngine;

public class Go : MonoBehaviour
{
    public float flashInterval;
    public int numerOfFlashes;

    private Renderer render;
    private AudioSource sounds;

    private Coroutine flashCoroutine;
    
    private void Awake()
    {
        render = GetComponent<Renderer>();
        sounds = GetComponent<AudioSource>();
        render.enabled = false;
    }

    public void GoGoGo()
    {
        // Calls made while a flash sequence runs are ignored.
        if (flashCoroutine == null)
        {
            flashCoroutine = StartCoroutine(FlashGo());
        }
    }
    
    IEnumerator FlashGo()
    {
        // Two toggles per flash, e.g. 3 flashes at 0.2 give six steps over 1.2 seconds and three
        // sounds.
        for (int i = 0; i < numerOfFlashes * 2; i++)
        {
            render.enabled = !render.enabled;
            yield return new WaitForSeconds(flashInterval);
            if (render.enabled)
            {
                sounds.Play();
            }     
        }
        
        render.enabled = false;
        flashCoroutine = null;
    }
}
