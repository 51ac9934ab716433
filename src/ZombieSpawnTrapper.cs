/*
 * When anything enters the trigger, takes count zombies from the pool at the spawner's point, then
 * deactivates itself so it fires only once.
 */
using UnityEngine;
using Testable;
using Game;
using Ninject;

[RequireComponent(typeof(SphereCollider))]
public class ZombieSpawnTrapper : MonoBehaviour {

	public Spawner spawner;
	public int count =0;
	public float health = 5f;
	public float speed = 2f;

	public void OnTriggerEnter () {
		ZombiePool pool = UnityInjector.get().Get<ZombiePool>();
		for(int i = 0; i < count; i ++)
		{
			pool.TakeAndInitialise(spawner.getSpawnPoint(), health, speed, .75f);
		}
		gameObject.active = false;
	}
}
