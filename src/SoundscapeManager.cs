/*
 * Plays ambient battle sounds from a speaker moved to a random point on a circle around this
 * object. Each cycle plays a zombie clip, a scream and a burst of gunfire, sometimes a jet. It
 * then waits for the speaker to fall silent plus one more loop delay.
 */
using System;
using System.Collections;
using UnityEngine;
using Testable;
using Game;

internal class SoundscapeManager : MonoBehaviour
{
	public AudioSource speaker;
	private WaitForSeconds gunFireIntermission = new WaitForSeconds(0.5f);

	public float loopFrequencyInSeconds = 2.0f;
	public float smallLoopWaitInSeconds = 0.5f;
	private WaitForSeconds waiter;
	private WaitForSeconds smallWaiter;

	public float radius = 100.0f;

	public AudioClip[] screams;
	public AudioClip[] gunfire;
	public AudioClip[] zombies;
	public AudioClip jet;

	public void Start() 
	{
		// The loop starts only if screams has clips; zombies and gunfire are read on every cycle
		// as well.
		if (screams.Length > 0) 
		{
			this.StartCoroutine(soundLoop());
		}
	}

	private IEnumerator soundLoop()
	{
		// The waiters are built when the loop starts, so they use the inspector values from that
		// moment.
		waiter = new WaitForSeconds(loopFrequencyInSeconds);
		smallWaiter = new WaitForSeconds(smallLoopWaitInSeconds);
		while (true)
		{
			Vector3 direction = new Vector3(MyMath.randomNormalisedNeg1to1(), 0, MyMath.randomNormalisedNeg1to1());
			direction.Normalize();
			// A random direction on the XZ plane puts the speaker exactly radius units away, level
			// with this object.
			speaker.transform.position = transform.position + direction * radius;
			playRandomClip(zombies);
			yield return smallWaiter;
			playRandomClip(screams);
			yield return smallWaiter;
			// The upper bound is drawn again on every pass, so the burst ends at the first pass
			// whose fresh bound is below i + 1.
			for (int i = 0; i < MyMath.randomInInclusiveRange(1, 6); i++)
			{
				playRandomClip(gunfire);
				yield return gunFireIntermission;
			}
			// On a one-in-four roll, a jet clip plays and the loop pauses 5 s.
			if (MyMath.trueOneInN(4))
			{
				speaker.PlayOneShot(jet);
				yield return new WaitForSeconds(5);
			}
			while(speaker.isPlaying)
			{
				yield return waiter;
			}
			yield return waiter;

		}
	}

	private void playRandomClip(AudioClip[] clips)
	{
		AudioClip clip = clips[MyMath.randomInExclusiveRange(0, clips.Length)];
		speaker.PlayOneShot(clip);
	}
}
