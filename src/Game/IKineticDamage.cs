/*
 * Declares entity categories and the contract for things that take damage at a point, given
 * incident direction and surface normal, and that report readiness, category and position.
 */
using UnityEngine;

namespace Game {
	
	public enum EntityType {
		ALIVE,
		UNDEAD,
		NEUTRAL,
		ATTACKABLE,
		ZOMBIE,
		PLAYER,
		ENEMY,
		INERT,
		WALL,
		BULLET,
	}
	
	public interface IKineticDamage {
		
		void kineticDamage (Vector3 location, Vector3 incidentDirection, Vector3 normal, float amount);
		
		bool currentlyDamageable ();
		
		EntityType getType();
		
		Vector3 getLocation ();
	}

}
