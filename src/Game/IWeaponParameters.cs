/*
 * Read-only weapon description: cost, fire mode and rate, range, ray count, damage, spread cone in
 * radians, ammo rounds and consumable type.
 */
using UnityEngine;

namespace Game {
	public interface IWeaponParameters {
		
		int getCost ();
		
		bool getAutomatic ();
		
		float getDelayBetweenShots ();
		
		Weapon getWeapon ();
		
		DeployableType getType ();
		
		AudioClip getFiringSound ();
		
		float getMaxRangeInMetres ();
		
		string getDisplayName ();
		
		int getRays ();
		
		float getDamage ();
		
		float getAccuracyConeInRadians ();
		
		int getAmmoRounds ();
		
		ConsumableType getConsumable ();
		
	}
}
