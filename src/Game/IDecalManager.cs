/*
 * Spawns visual effects at world positions: blood clouds, blood trails, gibs, and explosions that
 * carry a range and a damage value.
 */
using UnityEngine;

namespace Game {

	public interface IDecalManager {
		void spawnBloodCloud(Vector3 position, Vector3 up, int count);

		void spawnBloodBulletTrail(Vector3 location, Vector3 incidentDirection);

		void spawnGibs(Vector3 location, Vector3 impulseDirection);

		void spawnExplosion(Vector3 location, float maxRange, float damage);
	}
}
