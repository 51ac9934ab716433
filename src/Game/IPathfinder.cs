/*
 * Computes a path between two points as an array of positions.
 */
using UnityEngine;

namespace Game {
	
	public interface IPathfinder {
		Vector3[] getPath(Vector3 source, Vector3 destination);
	}
}
