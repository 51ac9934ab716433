using UnityEngine;

namespace Game {

	/// <summary>
	/// Supplies the point an entity should head for.
	/// </summary>
	public interface ITargetProvider {
		
		/** 
		 * Get a target point.
		 */
		Vector3 getMeATarget ();
	}
}
