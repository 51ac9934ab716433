/*
 * A damageable, repairable wall whose maximum health and optional mine come from research levels
 * read in Start. Damage and repair change health, and decideAppearance maps the lost fraction onto
 * an animation frame. It also plays collapse sounds as damage crosses steps and turns the blocking
 * collider off at zero health. Update reacts to health changes. When mines are researched and the
 * level is not the tutorial, Update lays a new mine 30 seconds after the last one is gone.
 */
using Testable;
using Game;
using UnityEngine;
using System;

[RequireComponent(typeof(UnityRepairableComponent))]
[RequireComponent(typeof(UnityKineticDamageComponent))]
[RequireComponent(typeof(BoxCollider))]
public class Barricade : MonoBehaviour, IKineticDamage, Game.IRepairable
{
	public AnimationDVRController controller;
	public BoxCollider physicalCollider;

	private float maxHealth;
	private float health;

	public bool invulnerable = false;

	/// <summary>
	/// Indexed by strength research level minus one, so level 1 gives 25 health and level 5 gives
	/// 60; levels outside 1 to 5 throw.
	/// </summary>
	private float[] MAX_HEALTHS = { 25f, 30f, 35f, 45f, 60f };

	private const float MAX_CREDITS = 200.0f;
	private const float CREDITS_PER_HEAL = 35.0f;
	private const float CREDIT_GENERATION_PER_SECOND = 3.0f;

	private float availableCredits;

	public UnityEngine.AudioClip[] collapseSounds;

	public float speed = 1.0f;
	public float[] normalisedAnimationPercentages;

	//mine stuff
	public GameObject minePrefab;
	public GameObject minePoint;

    private IAudioSource sound;
	private GameObject mine;
	private bool hasMines = false;

	private float[] mineDamages = new float[] { 2.0f, 2.5f, 3.0f, 3.5f, 4.0f };
	float mineDamage;

	private float lastHealth = 0;

	private float timeSinceMineLay = 0;

    public AudioClip healSound;

    void Start()
    {
        sound = new UnityAudioSource(this.gameObject);

		Game.ResearchLab research = Game.ResearchLab.unityInstance();
		int index = research.getWeaponResearch (Game.InventoryItem.BARRICADE_UPGRADE).getParameter (Game.WeaponParameter.STRENGTH);
		maxHealth = MAX_HEALTHS [index-1];

		health = maxHealth;

		hasMines = research.getWeaponResearch (Game.InventoryItem.BARRICADE_MINE).Unlocked && !Application.loadedLevelName.ToLower().Equals("tutorial");
		if (hasMines == true) {
			int mineIndex = research.getWeaponResearch (Game.InventoryItem.BARRICADE_MINE).getParameter (Game.WeaponParameter.DAMAGE);
			mineDamage = mineDamages [mineIndex-1];
			layMine ();
		}

        GetComponent<UnityKineticDamageComponent>().wrap = this;

        GetComponent<UnityRepairableComponent>().wrap = this;

		decideAppearance();
	}

	public Game.RepairableType getRepairableType()
	{
		return Game.RepairableType.WALL;
	}

	private void layMine()
	{
		mine = (GameObject)Instantiate (minePrefab, minePoint.transform.position, transform.rotation);
		ExplosiveMine mineScript = mine.GetComponent<ExplosiveMine> ();
		mineScript.damage = mineDamage;
		mineScript.damageOverriden = true;
		timeSinceMineLay = 0;
	}

    void Update()
    {
		// lastHealth starts at 0, so the first Update after Start redraws once at full health.
		if (lastHealth != health) {
			lastHealth = health;
			decideAppearance ();
		}

		// Credits grow by 3 per second up to 200, so an empty pool fills in about 67 seconds.
		availableCredits += CREDIT_GENERATION_PER_SECOND * Time.deltaTime;
		availableCredits = Math.Min (availableCredits, MAX_CREDITS);

		// The timer only advances while no mine exists, and layMine resets it, so a new mine comes
		// just over 30 seconds after the old one is gone.
		if (hasMines == true && mine == null) {
			this.timeSinceMineLay += Time.deltaTime;
			if (this.timeSinceMineLay > 30f) {
				layMine (); 
			}
		}
    }

    public bool alive()
    {
		return health > 0;
    }

	public bool isRepairable()
	{
		return health < maxHealth;
	}

	/// <summary>
	/// Health is clamped to the maximum. With max 25, health 20 and a repair of 10, health becomes
	/// 25 and the heal sound plays.
	/// </summary>
	public void repair(float amount)
	{
		if (health < maxHealth) {
			health += amount;
			health = Math.Min (maxHealth, health);

			decideAppearance ();
            if (health == maxHealth)
            {
                sound.playOneShot(healSound);
            }
		}
	}

    private enum BarricadeState
    {
        FULL_HEALTH,
        DAMAGE_0,
        DAMAGE_1,
        DEAD
    }

	private int lastIndex = 0;

	void decideAppearance()
	{
        // This is the lost fraction. With four animation entries, max 25 and health 15, it is 0.4,
        // and ceil(1.6) gives step 2.
        float healthPercentage = (maxHealth - health) / maxHealth;

        int index = (int)Mathf.Ceil(healthPercentage * normalisedAnimationPercentages.Length);
        if (lastIndex != index)
        {
            // Only a rise in step, meaning more damage, plays a collapse sound; the sound index is
            // clamped into the clip array.
            if (index > lastIndex)
            {
                int soundIndex = Math.Min(collapseSounds.Length - 1, Math.Max(index, 0));
                sound.playOneShot(collapseSounds[soundIndex]);
            }
            lastIndex = index;
        }

        if (health == 0)
        {
            controller.targetNormalisedFrame = 1.0f;

            sound.playOneShot(collapseSounds[collapseSounds.Length - 1]);
        }
        else
        {
            // A living barricade never uses the last entry: health 1 of 25 gives step 4, which is
            // clamped to 2 when there are four entries.
            index = Math.Min(normalisedAnimationPercentages.Length - 2, index);
            controller.targetNormalisedFrame = normalisedAnimationPercentages[index];
        }

        physicalCollider.enabled = this.alive();
    }

	public AudioClip[] splinterSounds;

    public void kineticDamage(Vector3 location, Vector3 incidentDirection, Vector3 normal, float amount)
    {
		if (health == 0 ) {
			return;
		}

		// The splinter sound plays before the invulnerable check, so an invulnerable barricade
		// still sounds hit.
		sound.playOneShot (splinterSounds[Game.MyMath.randomInExclusiveRange(0, splinterSounds.Length)]);

        if (invulnerable)
            return;

        health -= amount;
		// Health is floored at 0 so that alive, the zero checks and the death frame agree.
		if (health < 0) {
			health = 0;
		}

        decideAppearance();
    }

    public bool currentlyDamageable()
    {
        return this.alive();
    }

	public EntityType getType()
	{
		return EntityType.WALL;
	}

	public Vector3 getLocation()
	{
		return transform.position;
	}
}
