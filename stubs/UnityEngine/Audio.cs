// Stand-in for UnityEngine's audio: AudioSource, AudioListener, AudioClip. Nothing is heard; playing state is kept.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour, ITicking
	{
		float playedFor, delay;
		bool playing;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying => playing;

		public void Play() => Play(0);
		/// <summary>delay is in samples at 44.1 kHz, as Unity's Play(ulong).</summary>
		public void Play(ulong delay)
		{
			if (clip == null) return;
			playing = true; playedFor = 0; this.delay = delay / 44100f;
		}
		public void Stop() { playing = false; playedFor = 0; }
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		void ITicking.Tick(float dt)
		{
			if (!playing || AudioListener.pause) return;
			playedFor += dt;
			if (!loop && clip.length > 0 && playedFor >= clip.length + delay) Stop();
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
