/*
 * Spawns pooled zombies at a spawn point taken from a randomly indexed spawner, chosen from the
 * ISpawner components found at construction. spawn returns false without spawning when the pool is
 * empty or there are no spawners, and returns true after taking a zombie.
 */
using UnityEngine;
using Testable;
using Game;

public class UnityZombieSpawner : TestableComponent {

	private ISpawner[] spawners;
	private IMaths maths;

	public UnityZombieSpawner(IGameObject obj, IUtil util, IMaths maths, Ninject.IKernel kernel, ZombiePool pool): base(obj) {
		this.maths = maths;
		zombiePool = pool;

		spawners = util.getAnyComponentsOfType<ISpawner>();
	}

	public ZombiePool zombiePool {
		get;
		private set;
	}

	private Vector3 getRandomSpawnPointInClosestSpawner(Vector3 closestTo){
		float minDist = float.MaxValue;
		Spawner closestSpawner = null;

		foreach(Spawner spawner in spawners){
			float dist = Vector3.Distance(spawner.transform.position, closestTo);
			if(dist < minDist){
				closestSpawner = spawner;
				minDist = dist;
			}
		}

		return closestSpawner.getSpawnPoint();
	}

	private Vector3 getRandomSpawnPoint(int layerMask) {
		ISpawner spawner = spawners[maths.randZeroToNMinusOne(spawners.Length)];
		return spawner.getSpawnPoint();
	}

	public bool spawn(float health, float speedMultiplier, float attackSpeedMultiplier, int layerMask) {

		if(!zombiePool.canSpawn()) {
			return false;
		}

		// Checked before indexing, since with zero spawners there is no valid index to pick.
		if(spawners.Length == 0) {
			return false;
		}

		// canSpawn was checked above, so the pool has a zombie to hand out.
		zombiePool.TakeAndInitialise(getRandomSpawnPoint(layerMask), health, speedMultiplier, attackSpeedMultiplier);

		return true;
	}
}
