using Testable;
using UnityEngine;

namespace Game {
	/// <summary>
	/// A computer-driven soldier: it holds its ground, turns to the closest zombie within its gun's
	/// range and fires at it, one shot every delayBetweenShots seconds.
	/// </summary>
	public class AISoldier : TestableComponent {
		private PhysicsUtil physics;
		private GunConfigurationManager config;
		private AutoResettingCountdownTimer timer;
		private int undeadMask;

		public AISoldier(Soldier soldier, PhysicsUtil physics, GunConfigurationManager config, AutoResettingCountdownTimer timer, ILayerMask mask)
			: base(soldier.Obj) {
			this.soldier = soldier;
			this.physics = physics;
			this.config = config;
			this.timer = timer;
			undeadMask = 1 << mask.NameToLayer("UNDEAD");
		}

		public Soldier soldier { get; private set; }

		public float delayBetweenShots { set { timer.interval = value; } }

		public override void Update() {
			IDeployableItem gun = soldier.getInventory().getItemAsDeployable();
			if (gun == null) {
				return;
			}
			Vector3 position = soldier.Obj.Transform.Position;
			IKineticDamage target = physics.ClosestInOverlapSphere(position, config.get(gun.getWeapon()).getMaxRangeInMetres(), undeadMask);
			if (target == null || !target.currentlyDamageable()) {
				return;
			}
			// Aims level, turning only about the vertical.
			Vector3 aim = target.getLocation();
			aim.y = position.y;
			soldier.Obj.Transform.LookAt(aim);
			// The first command draws the gun, later ones fire it.
			if (timer.checkAndReset()) {
				soldier.drawOrFireWeapon();
			}
		}
	}
}
