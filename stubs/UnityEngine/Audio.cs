// Stand-in for Unity's audio components (the engine is not available here): they keep state (clip,
// playing, volume...) and play for the clip's length on the unscaled clock; nothing is heard.
namespace UnityEngine
{
	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
		public AudioVelocityUpdateMode velocityUpdateMode;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public int priority = 128;

		private bool playing;
		private bool paused;
		private float startedAt;
		private float pausedTime;

		private float Elapsed
		{
			get { return paused ? pausedTime : (Time.realtimeSinceStartup - startedAt) * pitch; }
		}

		public bool isPlaying
		{
			get
			{
				if (!playing || paused || clip == null) return false;
				return loop || Elapsed < clip.length;
			}
		}

		public float time
		{
			get { return playing && clip != null ? (loop && clip.length > 0f ? Elapsed % clip.length : Mathf.Min(Elapsed, clip.length)) : 0f; }
			set { startedAt = Time.realtimeSinceStartup - value / (pitch != 0f ? pitch : 1f); pausedTime = value; }
		}

		public int timeSamples
		{
			get { return clip != null ? (int)(time * clip.frequency) : 0; }
			set { if (clip != null) time = (float)value / clip.frequency; }
		}

		public void Play()
		{
			playing = true;
			paused = false;
			startedAt = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// The delay is ignored: playback starts now, where Unity would wait that many samples
		/// first.
		/// </summary>
		public void Play(ulong delay) { Play(); }

		/// <summary>
		/// Does nothing, where Unity plays the clip once over the current sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public void Pause()
		{
			if (!playing || paused) return;
			pausedTime = Elapsed;
			paused = true;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			startedAt = Time.realtimeSinceStartup - pausedTime / (pitch != 0f ? pitch : 1f);
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}
	}
}
