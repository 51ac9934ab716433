/*
 * Drives an entity through its Transform and Rigidbody. Movement is applied as a force scaled by
 * frame time and the current speed, facing is flattened onto the horizontal plane, and disabling
 * strips the physics, collision and navigation components.
 */
using UnityEngine;
using Game;

internal class UnitySpriteActuator : ISpriteActuator {

	private Transform transform;
	
	private float speed;
	private float baseSpeed;
	
	public UnitySpriteActuator (Transform transform, float speed) {
		this.transform = transform;
		this.speed = speed;
		this.baseSpeed = speed;
	}
	
	public void moveInDirection (Vector3 direction) {
		// The force scales with frame time, so the push per second stays steady across frame
		// rates; speed is the raw constructor value until setSpeedMultiplier replaces it.
		transform.rigidbody.AddForce (direction * Time.deltaTime * speed);
	}
	
	public void faceDirection (Vector3 direction) {
		// Zeroing y keeps the entity upright when the direction tilts up or down.
		direction.y = 0f;
		
		transform.LookAt (transform.position + direction, Vector3.up);
	}
	
	public void permanentlyDisable () {
		// Unity defers Destroy to the end of the frame, so the components remain usable for the
		// rest of this frame.
		GameObject.Destroy (transform.rigidbody);
		GameObject.Destroy (transform.GetComponent<Collider>());
		GameObject.Destroy (transform.GetComponent<NavMeshAgent> ());
	}
	
	public Vector3 getLocation () {
		return transform.position;
	}
	
	public void setSpeedMultiplier (float multiplier) {
		// Scales the speed given at construction, so repeated calls do not compound; speed 1
		// with multiplier 2 becomes 2000.
		speed = baseSpeed * multiplier * 1000f;
	}
	
	public Vector3 getDirection () {
		return transform.forward;
	}
}
