/*
 * Plays the stomp clip with its pitch randomly varied up to randomization either side of 1, then
 * requests the stomp screen shake.
 */
using UnityEngine;

public class AnimSounds : MonoBehaviour
{
	public AudioClip stompSound;
	public float randomization;
	public AudioSource sounds;
	public void Stomp()
	{
		sounds.clip = stompSound;
		sounds.pitch = Random.Range(1 - randomization, 1 + randomization);
		sounds.PlayOneShot(stompSound);
		ScreenShake.preset = ScreenShake.Presets.Stomp;
	}
}
