/*
 * Supplies a spawn position together with an integer layer.
 */
using UnityEngine;

namespace Game {
	public interface ISpawner {
		Vector3 getSpawnPoint();
		
		int layer { get; }
	}
}
