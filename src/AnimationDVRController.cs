using UnityEngine;

/// <summary>
/// Holds an animation still at a chosen point, like a paused recording: the clip is wound toward
/// targetNormalisedFrame (0 is its start, 1 its end) at WIND_SPEED per second.
/// </summary>
[RequireComponent(typeof(Animation))]
public class AnimationDVRController : MonoBehaviour
{
	public string clipName;
	const float WIND_SPEED = 1.0f;

	private float normalisedFrame;

	public float targetNormalisedFrame { private get; set; }

	public void Update()
	{
		float step = WIND_SPEED * Time.deltaTime;
		if (normalisedFrame < targetNormalisedFrame)
		{
			normalisedFrame = Mathf.Min(targetNormalisedFrame, normalisedFrame + step);
		}
		else
		{
			normalisedFrame = Mathf.Max(targetNormalisedFrame, normalisedFrame - step);
		}
		// Played first, since starting a stopped clip rewinds it.
		if (!animation.isPlaying)
		{
			animation.Play(clipName);
		}
		AnimationState state = animation[clipName];
		state.normalizedSpeed = 0;
		state.normalizedTime = normalisedFrame;
	}
}
