/*
 * Lookups over gathered targets: the first collider, the first damageable one, or the first with a
 * given component.
 */
using UnityEngine;

namespace Game {

	public interface ITargetEnumerator {

		Collider getFirstTarget ();
		
		IKineticDamage firstDamageableTarget ();
		
		T findFirstTargetWithComponent<T>() where T: Component;
		
		bool hasTarget ();
	}

}
