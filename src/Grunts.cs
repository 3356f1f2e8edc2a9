/*
 * Plays random voice clips for set situations through the Voice component on the same object, each
 * set with its own chance and pitch range.
 */
using UnityEngine;

public class Grunts : MonoBehaviour 
{
    [System.Serializable]
    public struct yellSet
    {
        public AudioClip[] clips;
        [Range(0,1)]
        public float probability;
        public float minPitch;
        public float maxPitch;
    }
    public yellSet ouch;
    public yellSet uhOh;
    public yellSet whoa;
    public yellSet tired;

    public yellSet lava;

    Voice voice;

    void Awake()
    {
        voice = GetComponent<Voice>();
    }

    public void Yell(yellSet yell)
    {
        // A roll from 0 to 1 at or under probability plays the yell, so 1 plays every time.
        if(UnityEngine.Random.Range(0.0f, 1.0f) <= yell.probability)
        {
            // Any clip in the set can be picked, so clips must not be empty when the roll passes.
            voice.Play(yell.clips[UnityEngine.Random.Range(0, yell.clips.Length)], false, yell.minPitch, yell.maxPitch);
        }
    }

    public void Stop()
    {
        voice.Stop();
    }
}
