using Testable;
using UnityEngine;

namespace Game {
	public interface IDeployableItem {
		/**
		 * RETURNS: true if something gets used this frame
		 */
		bool Update(Vector3 pointOfUse, Vector3 directionOfUse, bool used);
		
		void onDeploy();
		
		void onUndeploy();
		
		bool canDeploy();
		
		Consumable getAmmo();

		Weapon getWeapon();

		DeployableType getDeployableType();
	}
}
