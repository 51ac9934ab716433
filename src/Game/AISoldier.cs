using Testable;
using UnityEngine;

namespace Game {
	/// <summary>
	/// A computer-driven ally steering its soldier: it walks to the zombies it sees, draws once one is
	/// within half its gun's range, fires every delayBetweenShots and holsters when none is left in
	/// range. Between fights it repairs a damaged barricade nearby and follows the player; a chase
	/// that strays too far from the player is dropped to regroup on him.
	/// </summary>
	public class AISoldier : TestableComponent, IValidator<AICondition>, ICallable<AIState> {
		const float FOLLOW_DISTANCE = 12;
		const float REGROUP_DISTANCE = 4;
		const float BARRICADE_SEARCH_RADIUS = 15;

		private PhysicsUtil physics;
		private IPhysics repairables;
		private GunConfigurationManager config;
		private AutoResettingCountdownTimer timer;
		private Player player;
		private StateMachine<AIState, AICondition> machine;
		private int undeadMask;
		private int livingMask;

		private IKineticDamage target;
		private IKineticDamage barricade;

		public AISoldier(Soldier soldier, PhysicsUtil physics, IPhysics repairables, GunConfigurationManager config,
			AutoResettingCountdownTimer timer, ILayerMask mask, Player player)
			: base(soldier.Obj) {
			this.soldier = soldier;
			this.physics = physics;
			this.repairables = repairables;
			this.config = config;
			this.timer = timer;
			this.player = player;
			undeadMask = 1 << mask.NameToLayer("UNDEAD");
			livingMask = 1 << mask.NameToLayer("LIVING");

			// Listed in priority order: zombies before barricades, barricades before following.
			machine = new StateMachine<AIState, AICondition>(this, AIState.IDLE);
			machine.setTransitionListener(this);
			machine.AddTransition(AIState.IDLE, AIState.APPROACHING_TARGET, AICondition.TARGET_FOUND);
			machine.AddTransition(AIState.IDLE, AIState.APPROACHING_BARRICADE, AICondition.FOUND_BARRICADE);
			machine.AddTransition(AIState.IDLE, AIState.FOLLOWING_PLAYER, AICondition.NOT_PLAYER_IN_RANGE);

			machine.AddTransition(AIState.APPROACHING_TARGET, AIState.REGROUPING_ON_PLAYER, AICondition.NOT_PLAYER_IN_RANGE);
			machine.AddTransition(AIState.APPROACHING_TARGET, AIState.DRAWING_WEAPON, AICondition.TARGET_IN_RANGE);
			machine.AddTransition(AIState.APPROACHING_TARGET, AIState.IDLE, AICondition.NOT_TARGET_FOUND);
			machine.AddTransition(AIState.DRAWING_WEAPON, AIState.ATTACKING, AICondition.WEAPON_DRAWN);
			machine.AddTransition(AIState.ATTACKING, AIState.HOLSTERING_WEAPON, AICondition.NOT_TARGET_IN_RANGE);
			machine.AddTransition(AIState.HOLSTERING_WEAPON, AIState.IDLE, AICondition.WEAPON_HOLSTERED);

			machine.AddTransition(AIState.APPROACHING_BARRICADE, AIState.APPROACHING_TARGET, AICondition.TARGET_FOUND);
			machine.AddTransition(AIState.APPROACHING_BARRICADE, AIState.REPAIRING_BARRICADE, AICondition.BARRICADE_IN_RANGE);
			machine.AddTransition(AIState.APPROACHING_BARRICADE, AIState.IDLE, AICondition.NOT_BARRICADE_IN_RANGE);
			// A zombie close enough to shoot interrupts the repair.
			machine.AddTransition(AIState.REPAIRING_BARRICADE, AIState.IDLE, AICondition.TARGET_IN_RANGE);
			machine.AddTransition(AIState.REPAIRING_BARRICADE, AIState.IDLE, AICondition.NOT_BARRICADE_IN_RANGE);

			machine.AddTransition(AIState.FOLLOWING_PLAYER, AIState.APPROACHING_TARGET, AICondition.TARGET_FOUND);
			machine.AddTransition(AIState.FOLLOWING_PLAYER, AIState.IDLE, AICondition.REGROUPED_TO_PLAYER);
			machine.AddTransition(AIState.REGROUPING_ON_PLAYER, AIState.IDLE, AICondition.REGROUPED_TO_PLAYER);
		}

		public Soldier soldier { get; private set; }

		public float delayBetweenShots { set { timer.interval = value; } }

		public override void Update() {
			Vector3 position = soldier.getLocation();
			target = physics.ClosestInOverlapSphere(position, gunRange(), undeadMask);
			if (target != null && !target.currentlyDamageable()) {
				target = null;
			}
			barricade = findDamagedBarricade(position);

			machine.Update();

			switch (machine.getState()) {
			case AIState.APPROACHING_TARGET: soldier.agent.setDestination(target.getLocation()); break;
			case AIState.APPROACHING_BARRICADE: soldier.agent.setDestination(barricade.getLocation()); break;
			case AIState.FOLLOWING_PLAYER:
			case AIState.REGROUPING_ON_PLAYER: soldier.agent.setDestination(player.soldier.getLocation()); break;
			case AIState.DRAWING_WEAPON: soldier.drawOrFireWeapon(); break;
			case AIState.ATTACKING:
				// A drawn soldier only turns to a commanded direction, as the player's aim does. The
				// target may have died while the weapon was drawn.
				if (target != null) {
					soldier.GoInDirection(target.getLocation() - position);
				}
				if (timer.checkAndReset()) {
					soldier.drawOrFireWeapon();
				}
				break;
			}
		}

		public bool validate(AICondition condition) {
			switch (condition) {
			case AICondition.TARGET_FOUND: return target != null;
			case AICondition.NOT_TARGET_FOUND: return target == null;
			case AICondition.TARGET_IN_RANGE: return targetInRange();
			case AICondition.NOT_TARGET_IN_RANGE: return !targetInRange();
			case AICondition.WEAPON_DRAWN: return soldier.weaponDrawn();
			case AICondition.WEAPON_HOLSTERED:
				return soldier.getState() == SoldierState.STANDING || soldier.getState() == SoldierState.RUNNING;
			case AICondition.FOUND_BARRICADE: return barricade != null;
			case AICondition.BARRICADE_IN_RANGE: return barricade != null && soldier.canRepair();
			case AICondition.NOT_BARRICADE_IN_RANGE: return barricade == null;
			case AICondition.NOT_PLAYER_IN_RANGE: return distanceToPlayer() > FOLLOW_DISTANCE;
			case AICondition.REGROUPED_TO_PLAYER: return distanceToPlayer() <= REGROUP_DISTANCE;
			default: throw new System.Exception("Fell through");
			}
		}

		public void call(AIState state) {
			// The agent walks only in the moving states; the soldier repairs only while told to.
			soldier.agent.Enabled = state == AIState.APPROACHING_TARGET || state == AIState.APPROACHING_BARRICADE
				|| state == AIState.FOLLOWING_PLAYER || state == AIState.REGROUPING_ON_PLAYER;
			soldier.UseHeld = state == AIState.REPAIRING_BARRICADE;
			if (state == AIState.HOLSTERING_WEAPON) {
				soldier.GoInDirection(Vector3.zero);
				soldier.holsterWeapon();
			}
		}

		private float gunRange() {
			return config.get(soldier.getInventory().getItemAsDeployable().getWeapon()).getMaxRangeInMetres();
		}

		private bool targetInRange() {
			return target != null && Vector3.Distance(target.getLocation(), soldier.getLocation()) <= gunRange() / 2;
		}

		private float distanceToPlayer() {
			return Vector3.Distance(player.soldier.getLocation(), soldier.getLocation());
		}

		/// <summary>
		/// A wall in the search radius that can be repaired, or null.
		/// </summary>
		private IKineticDamage findDamagedBarricade(Vector3 position) {
			int count;
			IKineticDamage[] near = physics.AllClosestInOverlapSphere(position, BARRICADE_SEARCH_RADIUS, livingMask, out count);
			for (int i = 0; i < count; i++) {
				if (near[i].getType() == EntityType.WALL) {
					IRepairable wall = repairables.GetRepairables(near[i].getLocation(), 0.5f);
					if (wall != null && wall.isRepairable()) {
						return near[i];
					}
				}
			}
			return null;
		}
	}
}
