/*
 * Weapon parameters: ROF, accuracy, damage, strength, skill and speed.
 */
namespace Game {
	
	public enum WeaponParameter {
		ROF,
		ACCURACY,
		DAMAGE,
		STRENGTH,
		SKILL,
		SPEED
	}
}
