// Plain stand-in for the Unity engine: audio sources, clips, the listener and the mixer. No sound is made:
// a source plays for its clip's length and remembers what it was asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A sound of a length; a blank placeholder made in code.</summary>
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1;
	}

	/// <summary>Plays its clip for the clip's length (looping if asked); one-shots are counted in its log.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true, ignoreListenerPause;

		public float time;
		bool playing, paused;
		/// <summary>Host: the clips this source was asked to play, in order.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		static List<AudioSource> all = new List<AudioSource>();

		public AudioSource() { all.Add(this); }
		public bool isPlaying { get { return playing && !paused && clip != null; } }

		public void Play()
		{
			playing = clip != null;
			paused = false;
			time = 0;
			if (clip != null) played.Add(clip);
		}
		public void Stop() { playing = false; time = 0; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) played.Add(clip); }

		internal static void Advance(float unscaledDelta)
		{
			all.RemoveAll(a => a.destroyed);
			foreach (AudioSource a in all.ToArray()) {
				if (!a.isPlaying || a.gameObject.IsAsset || !a.gameObject.activeInHierarchy || (AudioListener.pause && !a.ignoreListenerPause))
					continue;
				a.time += unscaledDelta * Mathf.Abs(a.pitch);
				if (a.time >= a.clip.length) {
					if (a.loop) a.time = a.clip.length > 0 ? a.time % a.clip.length : 0;
					else a.Stop();
				}
			}
		}

		internal void Awoken()
		{
			if (playOnAwake && clip != null && enabled && !playing)
				Play();
		}
	}
}

namespace UnityEngine.Audio
{
	/// <summary>Keeps the exposed parameters the scripts set.</summary>
	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
