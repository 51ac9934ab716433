/*
 * Contract giving per-weapon use points and controlling a laser's visibility and range.
 */
using UnityEngine;

namespace Game {

	public interface ISoldierWeaponsPlatform {
		
		Vector3 getUsePoint (DeployableType weaponType);
		
		void toggleLaser (DeployableType type, bool enabled);
		
		void setLaserMaxRange (float rangeInMetres);
	}
	
}
