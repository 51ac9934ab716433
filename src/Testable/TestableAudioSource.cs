using UnityEngine;
using Game;

namespace Testable {
	/// <summary>
	/// Plays one clip, or one picked at random from a set, through the object's audio source.
	/// </summary>
	public class TestableAudioSource {
		private IAudioSource source;
		private IMaths maths;

		public TestableAudioSource(IAudioSource source, IMaths maths) {
			this.source = source;
			this.maths = maths;
		}

		public void playOneShot(AudioClip clip) {
			source.playOneShot(clip);
		}

		public void playRandom(AudioClip[] clips) {
			source.playOneShot(clips[maths.randZeroToNMinusOne(clips.Length)]);
		}
	}
}
