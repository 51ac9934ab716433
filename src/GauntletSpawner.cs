/*
 * Takes a zombie from the injected ZombiePool at the sibling Spawner's spawn point every
 * spawnInterval seconds, using this component's health and speed. While the component is disabled,
 * Update does not run, so the countdown pauses.
 */
using UnityEngine;
using Ninject;

using Game;

[RequireComponent(typeof(Spawner))]
public class GauntletSpawner : MonoBehaviour {
	public float spawnInterval = 5;
	public float health = 4;
	public float speed = 2.5f;
	
	public void Start() {
		pool = UnityInjector.get().Get<ZombiePool>();
		spawner = GetComponent<Spawner>();
		
		timeTillNextSpawn = spawnInterval;
	}
	
	public void Update() {
		timeTillNextSpawn -= Time.deltaTime;
		
		if (timeTillNextSpawn <= 0) {
			// Resetting to the full interval discards any overshoot below zero, so spawns never
			// bunch up after a long frame.
			timeTillNextSpawn = spawnInterval;
			
			pool.TakeAndInitialise(spawner.getSpawnPoint(), health, speed, 0.75f);
		}
	}
	
	private Spawner spawner;
	private ZombiePool pool;
	private float timeTillNextSpawn;
}
