/*
 * Runs one zombie as a state machine: it shuffles toward the nearest soldier, lunges and swipes
 * when one is close, and on lethal damage either dies and leaves a corpse or bursts into gibs,
 * then deactivates. Update ticks the machine, which asks validate whether a transition's condition
 * holds and calls call with the new state to switch animation, sound and movement. Health alone
 * picks the ending: at or below zero dies, below -5 gibs. initialise resets health, flags and
 * components so the same object can run again after reaching GONE.
 */
using UnityEngine;
using System;

using Testable;

namespace Game {
	[GameObjectBoundary]
	public class Zombie : TestableComponent, IKineticDamage, IValidator<ZombieCondition>, ICallable<ZombieState> {

		const float STANDARD_ATTACK_RADIUS = 1.6f;
		/// <summary>
		/// The stop radius is 10% larger than the start radius (1.76 against 1.6), so a soldier
		/// near the edge doesn't flip the zombie between shuffling and lunging on each check.
		/// </summary>
		const float EXPANDED_ATTACK_RADIUS = STANDARD_ATTACK_RADIUS * 1.1f;
		const float TIME_BETWEEN_TARGET_UPDATE = 0.2f;
		const float PATHFINDER_UPDATE_INTERVAL = 0.25f;

		public const float gibThreshold = -5;
		public const float corpseHang = 15;

		public SpriteAnimationPlayer sprite { get; private set; }
		public SpriteActuator Actuator { get; private set; }
		public IDecalManager decals { get; private set; }
		public ISphereCollider collider { get; private set; }
		public INavmeshAgent finder { get; private set; }
		public IRigidBody body { get; private set; }

		StateMachine<ZombieState, ZombieCondition> stateMachine;

		ZombieSoundBoard sound;
		TestableAudioSource source;

		IMaths maths;
		ITimer timer;
		PhysicsUtil physics;

		readonly int livingMask;
		float hangTime;

		float timeTillTargetUpdate = TIME_BETWEEN_TARGET_UPDATE;
		float defaultSpeed;
		float attackSpeed;
		EventManager eventer;
		SoldierRegistry registry;

		float timeTillPathFinder;

		public Vector3 lastDamageNormal;

		public Zombie(SpriteActuator actuator, SpriteAnimationPlayer sprite, INavmeshAgent finder, IMaths maths, ITimer timer,
			PhysicsUtil physics, ILayerMask layerMask, IPackedSpriteFactory spriteFactory, IGameObject obj, ISphereCollider collider, IRigidBody body, ZombieSoundBoard sound, TestableAudioSource source, IDecalManager decals, EventManager eventer, SoldierRegistry registry)
			: base(obj) {

			this.Actuator = actuator;
			this.sprite = sprite;
			this.sprite.Initialise(spriteFactory.create(obj, SpriteType.ZOMBIE));

			this.finder = finder;
			this.physics = physics;
			this.collider = collider;
			this.body = body;
			this.collider.radius = STANDARD_ATTACK_RADIUS;
			this.sound = sound;
			this.source = source;
			this.decals = decals;
			this.eventer = eventer;
			this.registry = registry;

			obj.name = "zombie";
			this.maths = maths;
			this.timer = timer;
			health = 5;
			body.drag = 2;
			// Bit mask selecting only the LIVING layer for swipe overlap tests, while the zombie
			// itself is put on the UNDEAD layer.
			livingMask = 1 << layerMask.NameToLayer("LIVING");
			obj.layer = layerMask.NameToLayer("UNDEAD");

			// Shuffling and lunging can each end in dying or gibbing; dying leads to corpse and
			// then gone, while gibbing moves to gone as soon as GIBBED is checked again, since
			// health stays below the threshold.
			stateMachine = new StateMachine<ZombieState, ZombieCondition>(this, ZombieState.SHUFFLING);
			stateMachine.AddTransition(ZombieState.SHUFFLING, ZombieState.LUNGING, ZombieCondition.CAN_START_ATTACKING);
			stateMachine.AddTransition(ZombieState.LUNGING, ZombieState.SHUFFLING, ZombieCondition.CAN_STOP_ATTACKING);
			stateMachine.AddTransition(ZombieState.SHUFFLING, ZombieState.DYING, ZombieCondition.MORTALLY_WOUNDED);
			stateMachine.AddTransition(ZombieState.LUNGING, ZombieState.DYING, ZombieCondition.MORTALLY_WOUNDED);
			stateMachine.AddTransition(ZombieState.SHUFFLING, ZombieState.GIBBING, ZombieCondition.GIBBED);
			stateMachine.AddTransition(ZombieState.LUNGING, ZombieState.GIBBING, ZombieCondition.GIBBED);
			stateMachine.AddTransition(ZombieState.DYING, ZombieState.CORPSE, ZombieCondition.ANIMATION_COMPLETE);
			stateMachine.AddTransition(ZombieState.CORPSE, ZombieState.GONE, ZombieCondition.CORPSE_HANG_TIMEOUT);
			stateMachine.AddTransition(ZombieState.GIBBING, ZombieState.GONE, ZombieCondition.GIBBED);
			stateMachine.setTransitionListener(this);

			// The hit lands on frame 16 of the attack animation, not when lunging starts.
			sprite.registerCallbackForFrame(onSwipe, (int)ZombieSprite.ATTACK, 16);

			// Raising the sphere by its radius puts its bottom at the object's origin.
			collider.center = new Vector3(0, collider.radius, 0);
		}

		public float health { get; private set; }

		/// <summary>
		/// Must run before each life: it clears dead and hangTime, re-enables collider, body and
		/// agent, and jumps straight to SHUFFLING, firing that state's call so the walk animation
		/// starts.
		/// </summary>
		public void initialise(float health, float speed, float attackSpeedMultiplier) {
			finder.onPlacedOnNavmesh();
			dead = false;
			hangTime = 0;
			this.health = health;
			defaultSpeed = speed;
			attackSpeed = attackSpeedMultiplier;
			sprite.setSpeedMultiplier(speed);
			finder.setSpeedMultiplier(speed);
			finder.radius = STANDARD_ATTACK_RADIUS;
			collider.enabled = true;
			body.enabled = true;
			finder.Enabled = true;
			stateMachine.jumpToFiringListeners(ZombieState.SHUFFLING);
			sprite.sprite.Offset = new Vector3(0, 2.5f, 0);
			Obj.active = true;
		}

		public void instaGib() {
			// Deals one more than lies between health and the gib threshold, so health ends at
			// gibThreshold - 1 whatever it was, e.g. 5 and -2 both become -6.
			kineticDamage(Vector3.zero, Vector3.one, Vector3.one, health - gibThreshold + 1.0f);
		}

		public void onSwipe(int frame) {
			if(maths.trueOneInN(6)) {
				source.playRandom(sound.attackSounds);
			}
			// 1.1 times the standard radius, the same 1.76 as the stop-attacking radius; the
			// target takes 1 damage, with the zombie-to-target direction passed as both incident
			// and normal.
			IKineticDamage other = checkForSwipableTarget(STANDARD_ATTACK_RADIUS * 1.1f);
			if(other != null) {
				Vector3 direction = other.getLocation() - Actuator.Position;
				direction.Normalize();

				other.kineticDamage(other.getLocation(), direction, direction, 1);
			}
		}

		public ZombieState getState() {
			return stateMachine.getState();
		}

		/// <summary>
		/// Shared throttle for both attack-range checks: returns true at most once per 0.2 seconds
		/// and resets when it does.
		/// </summary>
		bool canUpdateTarget() {
			timeTillTargetUpdate -= timer.DeltaTime;
			if(timeTillTargetUpdate <= 0) {
				timeTillTargetUpdate = TIME_BETWEEN_TARGET_UPDATE;
				return true;
			}
			return false;
		}

		#region interface override
		public override void Update() {
			stateMachine.Update();
			switch(stateMachine.getState()) {
			case ZombieState.SHUFFLING:
				// The path target refreshes every 0.25 seconds; on a new object the timer starts
				// at zero, so its first shuffling Update sets a destination.
				timeTillPathFinder -= timer.DeltaTime;
				if(timeTillPathFinder < 0) {
					finder.setDestination(getClosestTarget());
					timeTillPathFinder = PATHFINDER_UPDATE_INTERVAL;
				}
				break;
			case ZombieState.LUNGING:
				break;
			case ZombieState.CORPSE:
				// Corpse time builds up here, and CORPSE_HANG_TIMEOUT holds once it passes 15
				// seconds.
				hangTime += timer.DeltaTime;
				break;
			}
		}

		Vector3 getClosestTarget() {
			if(registry.soldiers.Length > 0) {
				return registry.getClosestSoldierToPoint(Obj.Transform.Position).Obj.Transform.Position;
			}
			else {
				// With no soldiers registered the zombie heads for the world origin.
				return Vector3.zero;
			}
		}

		public bool validate(ZombieCondition condition) {
			switch(condition) {
			case ZombieCondition.CAN_START_ATTACKING:
				return canUpdateTarget() && hasTarget(STANDARD_ATTACK_RADIUS);

			case ZombieCondition.CAN_STOP_ATTACKING:
				return canUpdateTarget() && !hasTarget(EXPANDED_ATTACK_RADIUS);

			case ZombieCondition.MORTALLY_WOUNDED:
				return mortallyWounded();

			case ZombieCondition.GIBBED:
				return gibbed();

			case ZombieCondition.CORPSE_HANG_TIMEOUT:
				return hangTime > corpseHang;

			case ZombieCondition.ANIMATION_COMPLETE:
				return !sprite.isPlaying();

			default:
				throw new NotImplementedException();
			}
		}

		IKineticDamage checkForSwipableTarget(float searchRadius) {
			IKineticDamage target = physics.OverlapSphere(getSensorPoint(), searchRadius, livingMask);
			return ((target != null) && target.currentlyDamageable()) ? target : null;
		}

		bool hasTarget(float searchRadius) {
			return checkForSwipableTarget(searchRadius) != null;
		}

		Vector3 getSensorPoint() {
			return getLocation() + Actuator.Forward * 1.23f;
		}

		/// <summary>
		/// With health 5, 6 damage leaves -1 and the zombie dies, while 11 damage leaves -6 and it
		/// gibs; exactly -5 still counts as dying, because the gib test is strict.
		/// </summary>
		bool mortallyWounded() {
			return health <= 0 && !gibbed();
		}

		bool gibbed() {
			return health < gibThreshold;
		}

		public void call(ZombieState state) {
			switch(state) {
			case ZombieState.SHUFFLING:
				sprite.play((int)ZombieSprite.WALK);
				sprite.setSpeedMultiplier(defaultSpeed);
				finder.Enabled = true;
				break;
			case ZombieState.LUNGING:
				if(maths.trueOneInN(6)) {
					source.playRandom(sound.attackSounds);
				}
				sprite.setSpeedMultiplier(attackSpeed);
				sprite.play((int)ZombieSprite.ATTACK);
				// Disabling the agent stops movement while lunging; SHUFFLING re-enables it.
				finder.Enabled = false;
				break;
			case ZombieState.DYING:
				sprite.sprite.Offset = new Vector3(0, 1.5f, 0);
				sprite.setSpeedMultiplier(2);
				source.playRandom(sound.dieSounds);
				sprite.play((int)ZombieSprite.DIE);
				onDeath();
				break;
			case ZombieState.GIBBING:
				decals.spawnBloodCloud(Obj.Transform.Position, Vector3.up, 4);
				decals.spawnGibs(Obj.Transform.Position, lastDamageNormal);
				sprite.sprite.Offset = new Vector3(0, 1, 0);
				onDeath();
				break;

			case ZombieState.CORPSE:
				sprite.sprite.Offset = new Vector3(0, 1, 0);
				break;

			case ZombieState.GONE:
				Obj.active = false;
				break;
			}
		}

		#endregion

		#region interface IKineticDamage

		/// <summary>
		/// Health falls on every call, without any currentlyDamageable check. The blood trail
		/// starts one unit along incidentDirection and may be dropped by the decal manager's
		/// cooldown, and each call fires the zombie-hit event.
		/// </summary>
		public void kineticDamage(Vector3 location, Vector3 incidentDirection, Vector3 normal, float amount) {

			if(maths.trueOneInN(5)) {
				source.playRandom(sound.painSounds);
			}
			else {
				source.playRandom(sound.impactSounds);
			}

			lastDamageNormal = incidentDirection;
			health -= amount;
			decals.spawnBloodBulletTrail(location + incidentDirection, incidentDirection);

			eventer.FireOnZombieHit();
		}

		#endregion

		#region IDamageable
		public EntityType getType() {
			return EntityType.ZOMBIE;
		}

		/// <summary>
		/// Based on health, whereas alive uses the dead flag that only onDeath sets.
		/// </summary>
		public bool currentlyDamageable() {
			return health > 0;
		}
		#endregion

		public bool alive() {
			return !dead;
		}

		public Vector3 getLocation() {
			return Actuator.Position;
		}

		bool dead;

		/// <summary>
		/// Called from both DYING and GIBBING; no transition links those two states, so one death
		/// fires the kill event once. Disabling collider, agent and body takes the zombie out of
		/// physics and pathfinding.
		/// </summary>
		void onDeath() {
			dead = true;
			collider.enabled = false;
			finder.Enabled = false;
			body.enabled = false;
			eventer.FireOnZombieKilled();
		}
	}
}
