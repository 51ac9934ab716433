/*
 * Movement contract for a sprite entity: position, facing, directional motion, speed scaling and
 * permanent shutdown.
 */
using UnityEngine;

namespace Game {

	public interface ISpriteActuator {
		
		Vector3 getLocation ();
		
		Vector3 getDirection ();
		
		void setSpeedMultiplier (float multiplier);
		
		void moveInDirection (Vector3 direction);
		
		void faceDirection (Vector3 direction);
		
		void permanentlyDisable ();
	}
}
