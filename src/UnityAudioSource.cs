using UnityEngine;
using Testable;

/// <summary>
/// Plays through the object's AudioSource, adding one if the object has none.
/// </summary>
public class UnityAudioSource : IAudioSource
{
	private AudioSource source;

	public UnityAudioSource(GameObject obj)
	{
		source = obj.GetComponent<AudioSource>();
		if (source == null)
		{
			source = obj.AddComponent<AudioSource>();
		}
	}

	public void playOneShot(AudioClip clip)
	{
		source.PlayOneShot(clip);
	}
}
