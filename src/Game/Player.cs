/*
 * Tracks a soldier's in-game funds and turns inventory taps into purchases. Event subscriptions
 * made in the constructor credit funds on zombie hits and kills. A tapped item name is matched
 * against the Weapon and DroppableItem enums to buy a gun, its ammo or a droppable's consumable,
 * and funds are debited only after the locker reports success.
 */
using Testable;
using UnityEngine;
using Ninject;

namespace Game {
	public class Player {
		const int dollarsForKillingZombie = 75;
		const int dollarsForHittingZombie = 0;

		public Soldier soldier { get; private set; }
		int funds;

		GunConfigurationManager soldierConfig;
		UnityInventoryDatabase db;

		public Player(Soldier soldier, GunConfigurationManager config, EventManager eventer, IKernel kernel, UnityInventoryDatabase db, Microphone mic) {
			this.soldier = soldier;
			this.soldierConfig = config;
			this.db = db;
			mic.toFollow = soldier.Obj;
			eventer.OnZombieHit += onHit;
			eventer.OnZombieKilled += onKilled;
			eventer.OnInventoryItemSelected += InventoryItemTapped;
			eventer.OnGameOver += onGameOver;
		}

		public int Funds {
			get { return funds; }
		}

		public void CreditFunds(int amount) {
			// The change event fires with the old and new values before funds is updated; a hit
			// credits 0, so it fires with equal values.
			EventManager.FireOnDollarsChanged(funds, funds + amount);
			funds += amount;
		}

		public bool DebitFunds(int amount) {
			if(funds >= amount) {
				EventManager.FireOnDollarsChanged(funds, funds - amount);
				funds -= amount;
				return true;
			}
			return false;
		}

		void onGameOver(bool victorious) {
		}

		void onHit() {
			CreditFunds(dollarsForHittingZombie);
		}

		void onKilled() {
			CreditFunds(dollarsForKillingZombie);
		}

		public void InventoryItemTapped(string item) {
			// Enum.IsDefined with a string needs an exact, case-sensitive member name; any other
			// string matches neither branch and does nothing.
			if(System.Enum.IsDefined(typeof(Weapon), item)) {
				Weapon weapon = (Weapon)System.Enum.Parse(typeof(Weapon), item);
				if(!WeaponStats.isTurret(weapon)) {
					BulletFiringGunDetails details = soldierConfig.get(weapon);
					bool purchased = false;
					if(details.getCost() <= Funds) {
						purchased = soldier.locker.HandleInGamePurchase(weapon);
						if(purchased) {
							DebitFunds(details.getCost());
						}
					}

					// Reached when the gun wasn't bought, e.g. already owned or too expensive; an
					// owned gun then gets a refill of its ammo type.
					if(!purchased && soldier.locker.hasWeapon(weapon)) {
						ConsumableType ammo = soldierConfig.get(weapon).getConsumable();
						int cost = db.getConsumable(ammo).cost;
						if(cost <= Funds) {
							if(soldier.locker.handleConsumablePurchase(ammo)) {
								DebitFunds(cost);
							}
						}
					}
				}
			}
			// Turret names exist in both enums but the weapon branch skips turrets, so e.g.
			// SHOTGUN_TURRET is bought only here, as TURRET_COUNT_SHOTGUN.
			if(System.Enum.IsDefined(typeof(DroppableItem), item)) {
				DroppableItem droppable = (DroppableItem)System.Enum.Parse(typeof(DroppableItem), item);
				ConsumableType ammo = WeaponStats.getConsumable(droppable);
				int cost = db.getConsumable(ammo).cost;
				if(cost <= Funds) {
					if(soldier.locker.handleConsumablePurchase(ammo)) {
						DebitFunds(cost);
					}
				}
			}
		}
	}
}
