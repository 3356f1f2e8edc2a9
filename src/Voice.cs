using UnityEngine;

/// <summary>
/// The player's voice for grunts and yells. DialogueController sets isTalking while a line of
/// dialogue plays, and a clip played without interrupt is dropped while the player is talking or
/// another clip is still playing.
/// </summary>
public class Voice : MonoBehaviour
{
	[HideInInspector]
	public bool isTalking;

	private AudioSource source;

	void Awake()
	{
		source = GetComponent<AudioSource>();
	}

	public void Play(AudioClip clip, bool interrupt, float minPitch, float maxPitch)
	{
		if (!interrupt && (isTalking || source.isPlaying))
			return;
		source.clip = clip;
		source.pitch = Random.Range(minPitch, maxPitch);
		source.Play();
	}

	public void Stop()
	{
		source.Stop();
	}
}
