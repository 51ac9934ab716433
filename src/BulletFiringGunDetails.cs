/*
 * Holds one gun's settings and turns the current research level into per-level values. initialise
 * sets the fixed settings once. Damage, fire delay and accuracy are looked up on each call by
 * asking the research lab for the weapon's level, so a research change takes effect on the next
 * shot without rebuilding this object. The lab is given at construction and must hold research for
 * the weapon's name.
 */
using Game;
using UnityEngine;

public class BulletFiringGunDetails {
	private ResearchLab lab;

    public BulletFiringGunDetails(ResearchLab lab) {
        this.lab = lab;
    }

    public int cost {get; private set;}
    public int startAmmo {get; private set;}
    public ConsumableType consumable {get; private set;}
    public Weapon weapon {get; private set;}
    public DeployableType useType { get; private set; }
    public bool automatic { get; private set; }
    public AudioClip firingSound { get; private set; }
    public float maxRangeInMetres { get; private set; }
    public float[] damageLevels { get; private set; }
    public float[] accuracyConesInDegrees { get; private set; }
    public float[] delaysBetweenShotsInSeconds { get; private set; }
    public int numRays { get; private set; }

    /// <summary>
    /// Must run before any getter that reads a level, because getLevel needs weapon to be set. The
    /// three arrays are stored as given.
    /// </summary>
    public void initialise(Weapon weapon, ConsumableType consumable, int cost, int startAmmo, DeployableType deployableType, bool automatic, AudioClip firingSound, float maxRangeInMetres, int numRays,
                           float[] damageLevels, float[] accuracyCones, float[] delaysBetweenShots) {
        this.weapon = weapon;
        this.consumable = consumable;
        this.cost = cost;
        this.startAmmo = startAmmo;
        this.useType = deployableType;
        this.automatic = automatic;
        this.firingSound = firingSound;
        this.maxRangeInMetres = maxRangeInMetres;
        this.numRays = numRays;
        this.damageLevels = damageLevels;
        this.accuracyConesInDegrees = accuracyCones;
        this.delaysBetweenShotsInSeconds = delaysBetweenShots;
    }
	
	/// <summary>
	/// Turns a research level into an array index by taking the lab's level for this weapon, looked
	/// up by weapon.ToString(), and subtracting one. If the lab returns WeaponResearchDetails,
	/// levels are clamped to 1..5, so level 3 gives index 2.
	/// </summary>
	private int getLevel(WeaponParameter param) {
		return lab.getWeaponResearch(weapon.ToString()).getParameter(param) - 1;	
	}

    public AudioClip getFiringSound() {
        return firingSound;
    }

    public float getDelayBetweenShots() {
        return delaysBetweenShotsInSeconds[getLevel(WeaponParameter.ROF)];
    }

    public float getDamage() {
        return damageLevels[getLevel(WeaponParameter.DAMAGE)];                
    }

    public Weapon getWeapon() {
        return weapon;
    }

    public DeployableType getType() {
        return useType;
    }

    public int getCost() {
        return cost;
    }

    public ConsumableType getConsumable() {
        return consumable;
    }

    /// <summary>
    /// The configuration stores degrees, and conversion to radians happens on every call; for
    /// example, a 90-degree entry gives about 1.571.
    /// </summary>
    public float getAccuracyConeInRadians() {
        return MyMath.degreesToRadians(accuracyConesInDegrees[getLevel(WeaponParameter.ACCURACY)]);
    }

    public int getAmmoRounds() {
        return startAmmo;
    }

    public int getRays() {
        return numRays;
    }
	
	public float getMaxRangeInMetres() {
		return maxRangeInMetres;
	}
}
