/*
 * Drives a deployed turret. Setup, called after the prefab is spawned, picks the weapon, mesh and
 * ammo, and until then Update does nothing. Each frame after that, Update turns toward the first
 * target in view and refreshes the laser sight. It also traces along the barrel and updates the
 * gun with a trigger flag. The turret explodes when its ammo runs out or when health falls below
 * zero.
 */
using UnityEngine;
using Testable;
using Game;
using Ninject;

[RequireComponent(typeof (AudioSource))]
[RequireComponent(typeof (UnityTargetEnumerator))]
public class TurretBehaviour : MonoBehaviour, IKineticDamage
{	
	public float SwivelSpeed = 90.0f;
    public Transform weaponMountPoint;
    private UnityTargetEnumerator targeter;
    private IDeployableItem gun;
    private UnityRayTracer tracer;
    private UnityGameObject obj;
	public SphereCollider targetDetector;
	private IAudioSource source;
	private Weapon weapon;
	private Consumable consumable;
	private Laser laser;

	public LayerMask targetingLayer;
	public ParticleSystem emitter;
	public AudioClip onDeploy;
	public AudioClip onTargetAcquired;
	private bool hasTarget;
	public GameObject rpgMesh;
	public GameObject smgMesh;
	public GameObject shotMesh;

	/// <summary>
	/// Only going below zero destroys the turret: two hits of 1.0 leave exactly 0 and it survives,
	/// while a third hit explodes it.
	/// </summary>
	private float health = 2.0f;
	public AudioClip[] damagedSounds = null;
	/// <summary>
	/// Toggles on each frame a zombie is in the sights; the RPG turret passes true only when it was
	/// false.
	/// </summary>
	private bool alternate = false;

	private void Start()
	{
		source = new UnityAudioSource(gameObject);
		targeter = GetComponentInChildren<UnityTargetEnumerator>();
		obj = new UnityGameObject(gameObject);
		// The laser's maxRange is set to the detector radius, so the beam reaches as far as
		// targets are detected.
		laser = new Laser(obj,	UnityInjector.get().Get<IPhysics>(), UnityInjector.get().Get<IResourceLoader>(),
									new UnityVectorLine(obj), UnityInjector.get().Get<ILayerMask>(),
									EventManager.scopedInstance());
		laser.maxRange = targetDetector.radius;
		tracer = UnityInjector.get().Get<UnityRayTracer>();
		GetComponent<UnityKineticDamageComponent>().wrap = this;
	}

	public void Setup(DroppableItem droppable)
	{
		// All three meshes are hidden first, and any item other than the machine-gun or shotgun
		// turret becomes the RPG turret.
		rpgMesh.active = false;
		shotMesh.active = false;
		smgMesh.active = false;
		if (droppable == DroppableItem.MACHINE_GUN_TURRET)
		{
			weapon = Weapon.MACHINE_GUN_TURRET;
			smgMesh.active = true;
		}
		else if (droppable == DroppableItem.SHOTGUN_TURRET)
		{
			weapon = Weapon.SHOTGUN_TURRET;
			shotMesh.active = true;
		}
		else
		{
			weapon = Weapon.RPG_TURRET;
			rpgMesh.active = true;
		}
		// Ammo comes from the soldier's gun configuration for the chosen weapon.
		consumable = new Consumable(GunConfigurationManager.getSoldierInstance().get(weapon).getAmmoRounds());
		GunFactory factory = UnityInjector.get().Get<GunFactory>();
		gun = factory.manufacture(weapon, consumable);
		GetComponent<AudioSource>().PlayOneShot(onDeploy);
	}

    private void Update()
	{
		if (consumable == null)
		{
			return;
		}
		// A turret that can no longer consume ammo destroys itself.
		if(!consumable.CanConsume())
		{
			explode();
			return;
		}
		Collider target = targeter.getFirstTarget();
		if (null != target)
		{
			if (!hasTarget)
			{
				// The acquisition sound plays, on a one-in-three roll, only on the frame a target
				// first appears.
				if (MyMath.trueOneInN(3))
				{
					source.playOneShot(onTargetAcquired);
				}
				hasTarget = true;
			}
			// The turret swivels only while the mount point has a clear line to the target.
			if (tracer.lineOfSightBetweenPoints(weaponMountPoint.position, target.transform.position))
			{
				MyMath.turnToFace(transform, target.transform.position, SwivelSpeed);
			}
		}
		else
		{
			hasTarget = false;
		}
		laser.origin = (weaponMountPoint.position);
		laser.forward = (transform.forward);
		laser.Update();
	
		RaycastHit hit = new RaycastHit();
		IKineticDamage damageable = tracer.traceRayToDamageable(weaponMountPoint.position,
												transform.forward, out hit);
		// Acts only on a damageable hit within the detector radius. Zombies get the trigger flag
		// set, with the RPG turret on alternate frames only, and anything else gets false.
		if (null != damageable && hit.distance < targetDetector.radius)
		{
			if (damageable.getType() == EntityType.ZOMBIE)
			{
				if(weapon == Weapon.RPG_TURRET && alternate)
				{
					gun.Update(weaponMountPoint.position, transform.forward, false);
				}
				else
				{
					gun.Update(weaponMountPoint.position, transform.forward, true);
				}
				alternate = !alternate;
			}
			else 
			{
				gun.Update(weaponMountPoint.position, transform.forward, false);
			}
		}
    }

	public void OnDestroy()
	{
		// The laser has its own object, which is turned off and destroyed with the turret.
		laser.call(false);
		laser.Obj.Destroy();
	}

	public void kineticDamage(UnityEngine.Vector3 location, UnityEngine.Vector3 incidentDirection, UnityEngine.Vector3 normal, float amount)
	{
		if (health < 0)
		{
			return;
		}
		// A random damage sound plays on every hit while health is zero or more.
		source.playOneShot(damagedSounds[MyMath.randomInExclusiveRange(0, damagedSounds.Length)]);
		health -= amount;
		if (health < 0)
		{
			explode();
		}
	}

	public bool currentlyDamageable()
	{
		return true;
	}

	public EntityType getType()
	{
		return EntityType.ENEMY;
	}

	public UnityEngine.Vector3 getLocation()
	{
		return transform.position;
	}

	private void explode()
	{
		// Spawns the explosion with the fixed arguments 2 and 3, then destroys the whole turret
		// object.
		DecalManager.getInstance().spawnExplosion(transform.position, 2, 3);
		Destroy(this.transform.gameObject);
	}
}
