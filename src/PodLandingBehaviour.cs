/*
 * Runs the level-start pod landing. Start hides the player sprite and HUD, places the soldier just
 * in front of the pod and hides the pod. The lander coroutine then chains the tint, shake, flash,
 * explosion and pod animation, and sets finished at the end. Without a HUD the coroutine ends at
 * once, so the pod stays hidden and finished stays false.
 */
using System.Collections;
using UnityEngine;
using Game;
using Ninject;

public class PodLandingBehaviour : MonoBehaviour
{
	private HUDController hud;
	private Soldier soldier;
	private Animation pod;
	private Animation podAnimation;
	public bool finished = false;

	public void Start()
	{
		GetComponent<AudioSource>().Play(20000);
		hud = UnityUtil.findInstanceOfType<HUDController>();

		soldier = UnityInjector.get().Get<Player>().soldier;
		soldier.player.sprite.Hide(true);
		if (hud)
		{ 
			hud.Hide(true);
			hud.tinter.animation.Play("startGameTintUp");
		}
		// Takes the pod's x and z but keeps the soldier's own height, copies the pod's rotation,
		// then steps one unit forward.
		Vector3 position = transform.position;
		position.y = (soldier.Obj.Transform.Position.y);
		soldier.Obj.Transform.Position = position;
		soldier.Obj.Transform.Rotation = transform.rotation;
		soldier.Obj.Transform.Position += soldier.Obj.Transform.Forward;
		podAnimation = GetComponentInChildren<Animation>();
		StartCoroutine(lander());
		// Assigned after StartCoroutine, but lander first touches pod only after its first yield,
		// by which time Start has finished.
		pod = GetComponentInChildren<Animation>();
		pod.animation["Take 001"].normalizedSpeed = 0.75f;
		pod.gameObject.SetActiveRecursively(false);
	}

	private IEnumerator lander()
	{
		if (!hud)
		{
			yield break;
		}
		WaitForSeconds waiter = new WaitForSeconds(0.05f);
		yield return waiter;
		Camera.main.GetComponent<ShakerBehaviour>().startShaking();
		// Waits for the start tint-up animation to finish before the flash.
		while (hud.tinter.animation.isPlaying)
		{
			yield return waiter;
		}
		hud.tinter.animation.Play("cameraPodLandFlash");
		yield return new WaitForSeconds(0.5f);
		// The pod appears together with the flash, the player sprite and an explosion at the pod.
		pod.gameObject.SetActiveRecursively(true);
		soldier.player.sprite.Hide(false);
		DecalManager.getInstance().spawnExplosion(pod.gameObject.transform.position, 10.0f, 20.0f);
		while (hud.tinter.animation.isPlaying)
		{
			yield return waiter;
		}
		podAnimation.Play("Take 001");
		// The HUD returns and the shaking stops only once the pod animation has finished.
		while (podAnimation.isPlaying)
		{
			yield return waiter;
		}
		hud.Hide(false);
		finished = true;
		Camera.main.GetComponent<ShakerBehaviour>().stopShaking();
		hud.tinter.gameObject.active = false;
	}
}
