using UnityEngine;
using Game;
using Testable;

/// <summary>
/// Hitscan gun: each shot casts the weapon's rays, each turned at random within its accuracy cone,
/// and damages the first damageable thing a ray hits within range. Every ray is traced.
/// </summary>
public class BulletFiringGun : IFireable {
	/// <summary>
	/// Rays stop at scenery and the undead, as UnityRayTracer's do.
	/// </summary>
	private static int mask = 1 << LayerMask.NameToLayer("Scenery") | 1 << LayerMask.NameToLayer("UNDEAD");

	private IBulletTracer tracer;
	private IMaths maths;
	private IPhysics physics;
	private GunConfigurationManager config;
	private BulletFiringGunDetails details;

	public BulletFiringGun(IBulletTracer tracer, IMaths maths, IPhysics physics, GunConfigurationManager config) {
		this.tracer = tracer;
		this.maths = maths;
		this.physics = physics;
		this.config = config;
	}

	public void initialise(Weapon weapon) {
		details = config.get(weapon);
	}

	/// <summary>
	/// Always reports a shot; damage, cone and range are read per shot, so research applies at once.
	/// </summary>
	public bool fire(Vector3 origin, Vector3 direction) {
		float range = details.getMaxRangeInMetres();
		for (int i = 0; i < details.getRays(); i++) {
			// Turns the ray about the vertical by up to half the cone either way.
			float spread = details.getAccuracyConeInRadians() * 0.5f * maths.randomNormalisedNeg1to1();
			Vector3 ray = Quaternion.AngleAxis(spread * Mathf.Rad2Deg, Vector3.up) * direction;
			Vector3 end = origin + ray * range;
			RaycastHit hit;
			if (physics.Raycast(origin, ray, out hit, range, mask)) {
				end = hit.point;
				IKineticDamage target = UnityRayTracer.extractKinetic(hit.collider.gameObject);
				if (target != null && target.currentlyDamageable()) {
					target.kineticDamage(hit.point, ray, hit.normal, details.getDamage());
				}
			}
			tracer.render(origin, end);
		}
		return true;
	}
}
