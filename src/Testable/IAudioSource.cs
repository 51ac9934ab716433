/*
 * Plays a clip once; UnityAudioSource implements it over Unity's AudioSource.
 */
using UnityEngine;

namespace Testable {
	public interface IAudioSource {
		void playOneShot(AudioClip clip);
	}
}
