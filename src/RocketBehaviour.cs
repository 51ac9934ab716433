/*
 * Moves a rocket until its first trigger contact. It then stops and hides the rocket, spawns an
 * explosion with the set range and damage, and removes the rocket three seconds later.
 */
using UnityEngine;
using Game;

class RocketBehaviour : MonoBehaviour {
	
	public float damage = 20;
	public float range = 10;
	
	private IDecalManager manager;
	private bool exploded = false;
	
	public void Start() {
        manager = DecalManager.getInstance();
		// A rocket that has met nothing in 20 seconds is removed.
		Destroy(gameObject, 20.0f);
	}
	
	public void OnTriggerEnter(Collider other) {
		// The flag stops later contacts from causing another explosion during those three seconds.
		if(!exploded) {
			Destroy(GetComponent<ConstantForce>());
			Destroy(GetComponent<Rigidbody>());
			GetComponentInChildren<MeshRenderer>().enabled = false;
            exploded = true;
			Destroy(gameObject, 3.0f);
            manager.spawnExplosion(transform.position, range, damage);
		}
	}
}
