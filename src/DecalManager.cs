/*
 * Plays the game's particle, gib and explosion-sound effects and applies explosion damage, living
 * as one persistent scene object resolved through the injector. onInit must run before the spawn
 * methods, because it fills the audio source and gib templates they read. Update and
 * spawnBloodBulletTrail share a cooldown: each emitted trail sets a 0.2 second timer, and Update
 * rearms the trail once that timer runs out, so rapid hits give at most one trail per interval.
 * Zombie calls the cloud, gib and trail methods as it takes damage and dies.
 */
using UnityEngine;

using Ninject;

using Game;
using Testable;

internal class DecalManager : MonoBehaviour, IDecalManager {

	private static readonly float minBloodInterval = 0.2f;
	/// <summary>
	/// Counts down in Update and starts at zero, so the very first Update already makes a trail
	/// available.
	/// </summary>
	private float timeTillBlood;
	private bool bloodAvailable;

	public ParticleEmitter bloodBurstSystem;
	public ParticleEmitter legacyExploder, legacyButWorks, legacyShockwave, legacyDebris;

	AudioSource source;
	public AudioClip explosion;

	public Object[] gibTemplates;

	public void onInit() {
		DontDestroyOnLoad(gameObject);
		source = GetComponent<AudioSource>();
		gameObject.name = "DecalManager";

		gibTemplates = new Object[3];
		gibTemplates[0] = Resources.Load("Gibs/Arm");
		gibTemplates[1] = Resources.Load("Gibs/Head");
		gibTemplates[2] = Resources.Load("Gibs/Leg");
	}

	public static IDecalManager getInstance() {
		return UnityInjector.get().Get<IDecalManager>();
	}

	public void Update() {
		timeTillBlood -= Time.deltaTime;
		if(timeTillBlood < 0) {
			bloodAvailable = true;
		}
	}

	public void spawnBloodCloud(Vector3 location, Vector3 direction, int count) {
		bloodBurstSystem.transform.position = location;
		bloodBurstSystem.Emit(count);

	}

	public void spawnGibs(Vector3 position, Vector3 impulseDirection) {
		// Cycles through the three templates with a modulo, so the four gibs come out as Arm,
		// Head, Leg, Arm.
		int template = 0;
		for(int i = 0; i < 4; i++) {
			GameObject gib = Instantiate(gibTemplates[template++ % gibTemplates.Length], position, Quaternion.identity) as GameObject;
			// Each gib removes itself after 3 seconds plus five times a MyMath random value.
			Destroy(gib, 3 + 5f * MyMath.randomNormalised());

			Rigidbody explodeBody = gib.GetComponent<Rigidbody>();
			Vector3 scatter = new Vector3(100 * MyMath.randomNormalisedNeg1to1(), 0, 100 * MyMath.randomNormalisedNeg1to1());
			// Sum of a random upward push, a horizontal scatter on x and z, and 200 times the
			// given impulse direction.
			explodeBody.AddForce(transform.up * 1000 * MyMath.randomNormalised() + scatter + impulseDirection * 200);

			float randomX = 100000 * MyMath.randomNormalisedNeg1to1();
			float randomY = 100000 * MyMath.randomNormalisedNeg1to1();
			float randomZ = 100000 * MyMath.randomNormalisedNeg1to1();
			explodeBody.AddTorque(randomX, randomY, randomZ, ForceMode.VelocityChange);
		}
	}

	public void spawnBloodBulletTrail(Vector3 location, Vector3 direction) {
		if(bloodAvailable) {
			legacyButWorks.transform.position = location;
			legacyButWorks.transform.LookAt(location + direction);
			legacyButWorks.Emit();

			bloodAvailable = false;
			timeTillBlood = DecalManager.minBloodInterval;
		}
	}

	public void spawnExplosion(Vector3 location, float maxRange, float damage) {
		legacyExploder.transform.position = location;
		legacyExploder.Emit();
		// Shockwave and debris are emitted wherever their emitters already stand; only the
		// exploder is moved to the blast.
		legacyShockwave.Emit();
		legacyDebris.Emit();
		source.PlayOneShot(explosion);

		// Every collider in the sphere takes the full damage whatever its distance, and one with
		// both a kinetic-damage component and a bridge to a wrapped component is damaged through
		// each path.
		foreach(Collider nearby in Physics.OverlapSphere(location, maxRange)) {
			IKineticDamage damageable = nearby.gameObject.GetComponent(typeof(UnityKineticDamageComponent)) as IKineticDamage;
			if(damageable != null && damageable.getType() != EntityType.BULLET) {
				// Normal points from the blast centre to the collider and incident is its
				// negation; entities of type BULLET are skipped.
				Vector3 normal = nearby.transform.position - location;
				normal.Normalize();

				Vector3 incident = normal;
				incident.x = -incident.x;
				incident.y = -incident.y;
				incident.z = -incident.z;

				damageable.kineticDamage(nearby.transform.position, normal, incident, damage);
			}

			UnityGameObjectBridge bridge = nearby.GetComponent<UnityGameObjectBridge>();
			if(null != bridge) {
				damageable = bridge.wrapping.getComponent<IKineticDamage>();
				if(damageable != null && damageable.getType() != EntityType.BULLET) {
					Vector3 normal = nearby.transform.position - location;
					normal.Normalize();

					Vector3 incident = normal;
					incident.x = -incident.x;
					incident.y = -incident.y;
					incident.z = -incident.z;

					damageable.kineticDamage(nearby.transform.position, normal, incident, damage);
				}
			}
		}
	}
}
