/*
 * Fills a progress bar from its current value toward a target after a delay, adding 0.025 every
 * 1/30 second.
 */
using UnityEngine;
using System.Collections;

public class NotchedProgressBar : MonoBehaviour
{
	public UIProgressBar progressBar;

	public void setProgress(float delay, float value)
	{
		gameObject.active = true;
		StartCoroutine(fillProgressBar(delay, progressBar.Value, value));
	}

	private IEnumerator fillProgressBar(float delay, float from, float to)
	{
		yield return new WaitForSeconds(delay);

		WaitForSeconds waiter = new WaitForSeconds((1.0f / 30.0f));

		// A full 0 to 1 fill takes about 1.33 seconds; the last step can overshoot the target.
		while(from < to)
		{
			yield return waiter;
			from += (0.75f / 30.0f);
			progressBar.Value = from;
		}
	}
}
