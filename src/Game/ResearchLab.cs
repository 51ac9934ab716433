/*
 * Sells weapon unlocks and per-parameter upgrades for zombucks. Research state isn't held here:
 * each call builds a fresh WeaponResearchDetails from the weapon name and the shared prefs. Costs
 * come from the inventory database, and an unlock or upgrade is applied only after the account
 * debit succeeds.
 */
using System;
using Ninject;


namespace Game {
	public class ResearchLab {

		IUserPrefs prefs;
		UnityInventoryDatabase db;
		ZombucksAccount account;

		public ResearchLab(ZombucksAccount account, IUserPrefs prefs, UnityInventoryDatabase db) {
			this.account = account;
			this.prefs = prefs;
			this.db = db;
		}

		public ZombucksAccount Account {
			get { return account; }
		}

		public WeaponResearchDetails getWeaponResearch(InventoryItem weaponId) {
			return new WeaponResearchDetails(weaponId.ToString(), prefs);
		}

		public WeaponResearchDetails getWeaponResearch(string weaponId) {
			return new WeaponResearchDetails(weaponId, prefs);
		}

		public bool unlock(InventoryItem weapon) {
			WeaponResearchDetails research = getWeaponResearch(weapon);
			if(!research.Unlocked) {
				// An already unlocked weapon returns false without any charge.
				if(account.Debit(getUnlockCostInZombucks(weapon))) {
					research.Unlocked = true;
					EventManager.FireOnWeaponResearched(weapon.ToString());
					return true;
				}
			}
			return false;
		}

		public bool upgrade(InventoryItem weapon, WeaponParameter parameter) {
			WeaponResearchDetails research = getWeaponResearch(weapon);
			bool notAlreadyMaxed = research.getParameter(parameter) < WeaponResearchDetails.MAX_RESEARCH_LEVEL;
			// The cost is read at the current level before the increment, and a maxed parameter is
			// rejected before any debit.
			if(notAlreadyMaxed && account.Debit(getResearchCostInZombucks(weapon, parameter))) {
				research.setParameter(parameter, research.getParameter(parameter) + 1);
				checkWeaponForMaxAchievement(weapon);
				return true;
			}
			return false;
		}

		void checkWeaponForMaxAchievement(InventoryItem weapon) {
			WeaponResearchDetails research = getWeaponResearch(weapon);
			// The achievement fires only when every parameter the weapon has is at max.
			foreach(WeaponParameter parameter in db.get(weapon).weaponParameters) {
				if(research.getParameter(parameter) < WeaponResearchDetails.MAX_RESEARCH_LEVEL) {
					return;
				}
			}
			AchievementManager.unlockAchievement(Achievement.FULLY_UPGRADED_WEAPON);
		}

		public int getUnlockCostInZombucks(InventoryItem item) {
			return db.get(item).researchCostInZombucks;
		}

		public bool upgradeMaxed(InventoryItem weapon, WeaponParameter parameter) {
			return getWeaponResearch(weapon).getParameter(parameter) >= WeaponResearchDetails.MAX_RESEARCH_LEVEL;
		}

		/// <summary>
		/// Checks affordability only; whether the parameter is already maxed is answered separately
		/// by upgradeMaxed.
		/// </summary>
		public bool canAffordToUpgrade(InventoryItem weapon, WeaponParameter parameter) {
			return account.CanDebit(getResearchCostInZombucks(weapon, parameter));
		}

		/// <summary>
		/// The result is truncated to int: a base of 75 at level 0 gives 37.5, returned as 37.
		/// </summary>
		public int getResearchCostInZombucks(InventoryItem weapon, WeaponParameter parameter) {
			WeaponResearchDetails research = getWeaponResearch(weapon);
			UnityInventoryEntry details = db.get(weapon);
			// Cost doubles per level: base 100 gives 50 at level 0, 100 at level 1, 200 at level
			// 2.
			return (int)(details.upgradeCostExponentBase * Math.Pow(2, research.getParameter(parameter) - 1));
		}

		/// <summary>
		/// Resolves the lab from the shared injector kernel instead of constructing one.
		/// </summary>
		public static ResearchLab unityInstance() {
			return UnityInjector.get().Get<ResearchLab>();
		}
	}
}
