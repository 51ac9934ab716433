/*
 * Handles a soldier's weapon and ammo purchases once InitialiseFor has bound the soldier; both
 * purchase methods read that soldier's inventory, so calling them first dereferences null. Each
 * successful purchase plays the pickup clip loaded once at construction and returns true so the
 * caller can charge.
 */
using Testable;
using UnityEngine;
using Ninject;

namespace Game {
	public class WeaponLocker {
		GunFactory factory;
		GunConfigurationManager provider;
		IAudioSource source;
		AudioClip clip;
		Soldier soldier;

		public WeaponLocker(GunFactory factory, GunConfigurationManager provider, IAudioSource source, IResourceLoader loader) {
			this.factory = factory;
			this.provider = provider;
			this.source = source;
			this.clip = loader.loadClip("sound/system/Weapon Pickup 2");
		}

		public GunFactory Factory {
			get { return factory; }
		}

		public void InitialiseFor(Soldier soldier) {
			this.soldier = soldier;
		}

		public bool handleConsumablePurchase(ConsumableType consumable) {
			Consumable ammo = soldier.getInventory().Consumables.GetConsumable(consumable);
			// A refill adds the consumable's full configured quantity in one go.
			if(ammo.HasSpareCapacity()) {
				source.playOneShot(clip);
				ammo.Credit(ammo.details.quantity);
				return true;
			}
			return false;
		}

		public bool hasWeapon(Weapon weapon) {
			SoldierInventory inventory = soldier.getInventory();
			return inventory.hasWeapon(weapon);
		}

		public bool HandleInGamePurchase(Weapon weapon) {
			// Owning the weapon already makes this return false, which Player uses to fall back to
			// buying ammo.
			if(hasWeapon(weapon)) {
				return false;
			}

			BulletFiringGunDetails details = provider.get(weapon);
			IDeployableItem dItem = factory.manufacture(weapon, soldier.getInventory().Consumables.GetConsumable(details.getConsumable()));
			source.playOneShot(clip);
			soldier.getInventory().Consumables.GetConsumable(details.getConsumable()).Credit(details.getAmmoRounds());
			soldier.getInventory().addItem(dItem);

			return true;
		}
	}
}
