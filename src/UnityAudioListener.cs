using UnityEngine;
using Testable;

/// <summary>
/// Gives the object an AudioListener, so sounds are heard from wherever the object is moved.
/// </summary>
public class UnityAudioListener : IAudioListener
{
	public UnityAudioListener(IGameObject obj, GameObject gameObject)
	{
		Obj = obj;
		gameObject.AddComponent<AudioListener>();
	}

	public IGameObject Obj { get; private set; }

	public void noOp() { }
}
