/*
 * Wraps a SphereCollider added to the given object, with a radius that can be read and written and
 * a center and enabled flag that can only be set.
 */
using UnityEngine;
using Testable;

/// <summary>
/// A SphereCollider added to the object.
/// </summary>
public class UnitySphereCollider : ISphereCollider
{
	private SphereCollider collider;

	/// <summary>
	/// Each instance adds another collider, even when the object already has one.
	/// </summary>
	public UnitySphereCollider(GameObject obj)
	{
		collider = obj.AddComponent<SphereCollider>();
	}

	public float radius
	{
		get { return collider.radius; }
		set { collider.radius = value; }
	}

	public Vector3 center { set { collider.center = value; } }
	public bool enabled { set { collider.enabled = value; } }
}
