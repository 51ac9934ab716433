/*
 * Builds deployable guns: manufacture looks up the weapon's details, picks a rocket firing
 * mechanism for the two RPG weapons or a bullet one for every other weapon, and wraps it with the
 * ammo in a GunWithAmmo that shares the factory's audio source and laser.
 */
using UnityEngine;

using Ninject;

using Testable;

namespace Game {
	public class GunFactory {

		IKernel kernel;
		IBulletTracer tracer;
		IAudioSource audio;
		Laser laser;

		public GunFactory(IKernel kernel, IBulletTracer tracer, IAudioSource audio, Laser laser) {
			this.kernel = kernel;
			this.tracer = tracer;
			this.audio = audio;
			this.laser = laser;
			// The shared laser receives call(false) once, when the factory is built.
			laser.call(false);
		}

		public IDeployableItem manufacture(Weapon weapon, Consumable ammo) {

			BulletFiringGunDetails details = kernel.Get<GunConfigurationManager>().get(weapon) as BulletFiringGunDetails;
			IFireable fire = null;
			switch(weapon) {
			case Weapon.RPG:
			case Weapon.RPG_TURRET:			RocketFiringGun rocketFireable = kernel.Get<RocketFiringGun>();
				rocketFireable.setDamage(details.getDamage());
				fire = rocketFireable;
				break;

			default:									BulletFiringGun bulletFireable = new BulletFiringGun(tracer, kernel.Get<IMaths>(), kernel.Get<IPhysics>(), kernel.Get<GunConfigurationManager>());
				bulletFireable.initialise(weapon);
				fire = bulletFireable;
				break;
			}

			GunWithAmmo deployable = new GunWithAmmo(kernel.Get<ITimer>(), audio, laser);
			deployable.Initialise(fire, ammo, details);
			return deployable;
		}
	}
}
