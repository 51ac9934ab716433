/*
 * Drives a held gun each frame by pointing the aiming laser and counting down the fire delay. It
 * fires only when the trigger is held, ammo remains, and either the trigger was released since the
 * last shot or the gun is automatic. Initialise must be called before Update or canDeploy, because
 * both read the ammo and details it supplies. Deploying and undeploying switch the laser on and
 * off.
 */
using Testable;
using UnityEngine;

namespace Game {
    public class GunWithAmmo : IDeployableItem {
        private ITimer timer;
        private IFireable weapon;
        private BulletFiringGunDetails details;
        private float timeTillNextShot = 0;
        private IAudioSource sound;
        private Laser laser;
        private Consumable ammo;
        /// <summary>
        /// Starts true so the first pull fires. It clears on each shot and is set again whenever
        /// Update sees the trigger up.
        /// </summary>
        private bool pausedBetweenShots = true;

        public GunWithAmmo(ITimer timer, IAudioSource sound, Laser laser) {
            this.timer = timer;
            this.sound = sound;
            this.laser = laser;
        }

        public Consumable Ammo { get { return ammo; } }

        public void Initialise(IFireable weapon, Consumable ammo, BulletFiringGunDetails details) {
            this.weapon = weapon;
            this.ammo = ammo;
            this.details = details;            
        }

        public bool Update(Vector3 pointOfUse, Vector3 direction, bool used) {
            if (!used) {
                pausedBetweenShots = true;
            }
            laser.origin = pointOfUse;
            laser.forward = direction;            
            laser.maxRange = details.getMaxRangeInMetres();
            // The countdown also runs while the gun is idle. After a shot with a 0.5 s delay and
            // 0.2 s frames, it reads 0.3, 0.1 and then -0.1, so the next shot comes on the third
            // frame. The delay is reset rather than added, so leftover time is dropped.
            timeTillNextShot -= timer.DeltaTime;
            if (timeTillNextShot <= 0) {
                if (used && ammo.CanConsume()  && (pausedBetweenShots || details.automatic)) {
                    bool fired = weapon.fire(pointOfUse, direction);
                    if (fired) {
                        pausedBetweenShots = false;
                        sound.playOneShot(details.getFiringSound());
                        // Ammo is taken only after fire reports success, so a failed fire costs
                        // nothing and does not start the delay.
                        ammo.TryConsume();
                        timeTillNextShot = details.getDelayBetweenShots();
                    }
                    return fired;
                }
            }
            return false;
        }

        public bool canDeploy() {
            return ammo.CanConsume();
        }

        public void onDeploy() {
            laser.call(true);
        }

        public void onUndeploy() {
            laser.call(false);
        }

        public DeployableType getDeployableType() {
            return details.getType();
        }

        public Weapon getWeapon() {
            return details.getWeapon();
        }

        public Consumable getAmmo() {
            return ammo;
        }

        public bool canDrop() {
            return false;
        }

        public void onDrop() { }
    }
}
