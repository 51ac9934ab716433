using UnityEngine;
using Testable;

/// <summary>
/// A Rigidbody added to the object.
/// </summary>
public class UnityRigidBody : IRigidBody
{
	private Rigidbody body;

	public UnityRigidBody(GameObject obj)
	{
		body = obj.AddComponent<Rigidbody>();
	}

	public Vector3 Position { get { return body.transform.position; } }
	public Vector3 Forward { get { return body.transform.forward; } }
	public Quaternion Rotation { set { body.transform.rotation = value; } }
	public RigidbodyConstraints constraints { set { body.constraints = value; } }
	public float drag { set { body.drag = value; } }
	public float mass { set { body.mass = value; } }
	public bool useGravity { set { body.useGravity = value; } }
	// Rigidbody has no enabled flag; a kinematic body is no longer moved by forces.
	public bool enabled { set { body.isKinematic = !value; } }

	public void AddForce(Vector3 force)
	{
		body.AddForce(force);
	}
}
