/*
 * A shootable barrel that takes damage, and once its health reaches zero or less it fires itself
 * off and explodes. While health is positive, each hit lowers it, pushes the body and plays a
 * random impact clip. Crossing zero starts launch, which enables RelativeForce for 1.5 s, waits
 * 0.5 s more, spawns the explosion, strips the collider and mesh, and destroys the object 3 s
 * later.
 */
using UnityEngine;
using System.Collections;
using Game;
using Testable;

[RequireComponent(typeof (AudioSource))]
[RequireComponent(typeof (RelativeForce))]
class RocketBarrelBehaviour : MonoBehaviour, IKineticDamage
{
	private Rigidbody body;
	private RelativeForce force;
	private AudioSource source;

	public float health = 3f;
	public float range;
	public float damage;
	public AudioClip[] impactClips = null;

	public Transform forcePoint = null;

	public void Start () 
	{
		force = GetComponent<RelativeForce>();
		GetComponent<UnityKineticDamageComponent>().wrap = this;

		body = GetComponent<Rigidbody>();
		source = GetComponent<AudioSource>();
		// A barrel placed with no health launches as soon as it starts.
		if (health <= 0)
		{
			StartCoroutine(launch());
		}
	}
	
	public IEnumerator launch()
	{	
		// Moves the force point by one random amount on all three axes, so the thrust is applied
		// off-centre.
		forcePoint.transform.position += Vector3.one * MyMath.randomNormalisedNeg1to1();
		force.enabled = true;
		GetComponent<AudioSource>().Play();
		GetComponentInChildren<ParticleSystem>().Play();
		yield return new WaitForSeconds(1.5f);
		GetComponentInChildren<RelativeForce>().enabled = false;
		GetComponentInChildren<ParticleSystem>().Stop();
		yield return new WaitForSeconds(0.5f);
		DecalManager.getInstance().spawnExplosion(transform.position, range, damage);
		Destroy(GetComponent<CapsuleCollider>());
		Destroy(GetComponentInChildren<MeshRenderer>());
		Destroy(gameObject, 3);
	}	

	public void kineticDamage(UnityEngine.Vector3 location, UnityEngine.Vector3 incidentDirection, UnityEngine.Vector3 normal, float amount)
	{
		// Hits after health has dropped to zero or below are ignored, so launch starts only once.
		if (health > 0)
		{
			health -= amount;
			// Hit impulse is the incident direction scaled by 100, applied at the hit point.
			body.AddForceAtPosition(incidentDirection * 100, location);
			source.PlayOneShot(impactClips[MyMath.randomInExclusiveRange(0, impactClips.Length)]);
			if (health <= 0)
			{
				StartCoroutine(launch());
			}
		}
	}

	public bool currentlyDamageable()
	{
		return true;
	}

	public EntityType getType()
	{
		return EntityType.INERT;
	}

	public UnityEngine.Vector3 getLocation()
	{
		return transform.position;
	}
}
