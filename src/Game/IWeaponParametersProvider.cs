/*
 * Looks up the IWeaponParameters describing a given Weapon value.
 */
namespace Game {

	public interface IWeaponParametersProvider {
		
		IWeaponParameters get (Weapon weapon);
	}
}
