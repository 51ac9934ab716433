/*
 * Spins the object about its local up-plus-forward axis. degreesPerSecond is converted to the
 * radians RotateAroundLocal takes.
 */
using UnityEngine;

internal class Rotator : MonoBehaviour
{
	public float degreesPerSecond = 1;

	public void Start()
	{
	}
	
	public void Update()
	{
		transform.RotateAroundLocal(Vector3.up + Vector3.forward, degreesPerSecond * Mathf.Deg2Rad * Time.deltaTime);
	}
}
