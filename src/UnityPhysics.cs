/*
 * Unity-backed physics queries for testable code.
 */
using UnityEngine;
using Game;
using Testable;

public class UnityPhysics : IPhysics
{
	public bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int mask)
	{
		return Physics.Raycast(origin, direction, out hit, distance, mask);
	}

	public int OverlapSphere(ref IKineticDamage[] results, Vector3 location, float radius, int mask)
	{
		int count = 0;
		foreach (Collider collider in Physics.OverlapSphere(location, radius, mask))
		{
			// Stops once results is full, so any further colliders are dropped; an array of length
			// zero always yields 0.
			if (count == results.Length)
			{
				break;
			}
			IKineticDamage found = UnityRayTracer.extractKinetic(collider.gameObject);
			// Colliders without a damageable component are skipped and take no slot.
			if (found != null)
			{
				results[count++] = found;
			}
		}
		return count;
	}

	public IRepairable GetRepairables(Vector3 location, float radius)
	{
		// No mask is given, so every layer is searched. The first collider carrying
		// UnityRepairableComponent wins, in the order Unity returns them.
		foreach (Collider collider in Physics.OverlapSphere(location, radius))
		{
			UnityRepairableComponent repairable = collider.GetComponent<UnityRepairableComponent>();
			if (repairable != null)
			{
				return repairable;
			}
		}
		return null;
	}
}
