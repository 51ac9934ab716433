/*
 * Contract for an object that reports a world position and a facing vector.
 */
using UnityEngine;

namespace Game {

	public interface ILocationAndDirection {
		
		Vector3 getLocation ();
		
		Vector3 getDirection ();
	}
}
