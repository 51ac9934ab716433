using UnityEngine;

/// <summary>
/// While enabled, pushes along the object's up axis at forcePoint every physics step; it starts
/// disabled until a barrel launches.
/// </summary>
[RequireComponent(typeof (Rigidbody))]
class RelativeForce : MonoBehaviour
{
	public float magnitude = 0;
	public Transform forcePoint = null;

	public void Start()
	{
		enabled = false;
	}

	public void FixedUpdate()
	{
		GetComponent<Rigidbody>().AddForceAtPosition(transform.up * magnitude, forcePoint.position);
	}
}
