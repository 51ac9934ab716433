/*
 * Static weapon lookup tables: which weapons are turrets, which are handheld guns, and which
 * consumable each droppable item draws from.
 */
using System;
using System.Collections.Generic;

namespace Game {
	public class WeaponStats {

		public static readonly List<Weapon> turrets = new List<Weapon>{
			Weapon.MACHINE_GUN_TURRET,
			Weapon.SHOTGUN_TURRET,
			Weapon.RPG_TURRET
		};

		public static readonly List<Weapon> nonTurretGuns = new List<Weapon>{
			Weapon.M1911,
			Weapon.SPRINGFIELD,
			Weapon.DEAGLE,
			Weapon.UMP,
			Weapon.MP5,
			Weapon.SHOTGUN,
			Weapon.MAGNUM,
			Weapon.JACKHAMMER,
			Weapon.ASSAULT_RIFLE,
			Weapon.RPG,
		};

		/// <summary>
		/// Droppables other than these five throw a plain Exception, so each new droppable needs a
		/// case here.
		/// </summary>
		public static ConsumableType getConsumable(DroppableItem item) {
			switch(item) {
			case DroppableItem.CLAYMORE:
				return ConsumableType.CLAYMORE_AMMO;
			case DroppableItem.EXPLOSIVE_MINE:
				return ConsumableType.EXPLOSIVE_MINE_AMMO;
			case DroppableItem.MACHINE_GUN_TURRET:
				return ConsumableType.TURRET_COUNT_SMG;
			case DroppableItem.SHOTGUN_TURRET:
				return ConsumableType.TURRET_COUNT_SHOTGUN;
			case DroppableItem.RPG_TURRET:
				return ConsumableType.TURRET_COUNT_RPG;
			default:
				throw new Exception();
			}
		}

		/// <summary>
		/// Linear search of the three-entry turret list.
		/// </summary>
		public static bool isTurret(Weapon weapon) {
			return turrets.Contains(weapon);
		}
	}
}
