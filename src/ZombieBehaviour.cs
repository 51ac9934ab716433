/*
 * Hosts a Zombie model on a Unity object. Start wires the model to Unity-backed movement,
 * pathfinding, a target that follows the soldier's transform, particles, sounds, maths and timing,
 * then registers it as the undead damage target. Each Update advances the model and reacts to its
 * state: it gibs once, destroys the object once the zombie is gone or gibbing, and lowers the
 * sprite of a corpse once. initialise must run before Start for its values to reach the model.
 */
using UnityEngine;
using Game;
using Ninject;

[RequireComponent(typeof(ZombieSoundBoard))]
public class ZombieBehaviour : MonoBehaviour {

	private float health = 4f;
	
	private float speed = 1f;
	
	private float attackSpeed = 1f;

	private Zombie zombie;
	
	public UnitySpriteAnimationPlayer sprite;
	
	private GibSpawner spawner;
	
	public GameObject spriteHostTransform;
	
	private bool done = false;
	
	private bool tweakedZ = false;

    public void Start() {
		spawner = GetComponent<GibSpawner>();
	
		var playerTransform = ((SoldierBehaviour)FindObjectOfType (typeof (SoldierBehaviour))).transform;

		// Here speed holds the multiplier from initialise, which becomes the actuator's base
		// speed.
		ISpriteActuator actuator = new UnitySpriteActuator (transform, speed);
		IPathfinder pather = new UnityPathfinder (GetComponent<NavMeshAgent>());
		ITargetProvider targets = new UnityTargetProvider (playerTransform);
		IParticleEmitter em = DecalManager.getInstance();
		
		zombie = new Zombie (actuator, 
							 sprite, 
							 pather, 
							 targets, 
							 em,
							 UnityInjector.get().Get<ZombieSoundBoard>(), new UnityMath (), new UnityTimer ());
		
		var damageComponent = GetComponent<UnityKineticDamageComponent>();
		damageComponent.type = EntityType.UNDEAD;
		damageComponent.wrap = zombie;
		
		zombie.initialise (health, speed, attackSpeed);
		
		// When this holds, the sprite host spins 180 degrees about its own forward axis, flipping
		// its look.
		if (Game.MyMath.trueOneInN (2)) {
			spriteHostTransform.transform.RotateAround (spriteHostTransform.transform.position, spriteHostTransform.transform.forward, 180f);
		}
    }
	
	public bool dead () {
		// Before Start builds the model, zombie is null and the method reports not dead.
		if (zombie != null) {
			var s = zombie.getState();
			return (s == ZombieState.DYING || s == ZombieState.GONE);
		}
		
		return false;
	}
	
	public void initialise (float health, float speedMultiplier, float attackSpeedMultiplier) {
		this.health = health;
		this.speed = speedMultiplier;
		this.attackSpeed = attackSpeedMultiplier;
	}

    public void Update() {
        zombie.Update();
		
		var state = zombie.getState();
		
		// The done flag limits Gib to a single call, which uses the normal of the last hit.
		if (!done && state == ZombieState.GIBBING) {
			spawner.Gib (zombie.lastDamageNormal);
			done = true;
		}
			
		if (state == ZombieState.GONE || state == ZombieState.GIBBING) {
			GameObject.Destroy (this.gameObject);
		} else if (state == ZombieState.CORPSE && !tweakedZ) {
			// Drops the sprite host half a unit on y; tweakedZ stops this from repeating on later
			// frames.
			var pos = spriteHostTransform.transform.position;
			pos.y -= 0.5f;
			spriteHostTransform.transform.position = pos;
			
			tweakedZ = true;
		}
    }
}
