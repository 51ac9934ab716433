/*
 * Fires from an origin along a direction and returns a bool outcome.
 */
using UnityEngine;

namespace Game {
	public interface IFireable {
		bool fire(Vector3 origin, Vector3 direction);
	}
}
