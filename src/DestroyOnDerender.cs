/*
 * Destroys an object once it has been seen on screen and then leaves it, so objects that spawn
 * off-screen aren't removed before they appear. The chosen particle systems are first unparented
 * and their emission is stopped, so the particles already emitted keep playing after the object is
 * gone.
 */
using UnityEngine;

public class DestroyOnDerender : MonoBehaviour
{
    Renderer render;
    bool hasAppeared;
    public ParticleSystem[] detachParticleSystems;

    void Awake()
    {
        // Takes the first renderer on this object or its children, and visibility is judged from
        // that renderer alone.
        render = GetComponentInChildren<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!hasAppeared && render.isVisible)
        {
            hasAppeared = true;
        }
        if (hasAppeared && !render.isVisible)
        {
            DetachParticles();
            Destroy(gameObject);
        }
    }

    void DetachParticles()
    {
        foreach (var particle in detachParticleSystems)
        {
            // Unparenting stops these systems from being destroyed along with the object.
            particle.transform.parent = null;
            var emission = particle.emission;
            emission.enabled = false;

        }
    }
}
