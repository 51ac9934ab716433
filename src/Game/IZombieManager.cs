/*
 * Reports whether zombies are alive and spawns with a given health and speed multiplier.
 */
namespace Game {
	public interface IZombieManager {
		bool zombiesAlive();
		
		void spawn(float health, float speedMultiplier);
	}
}
