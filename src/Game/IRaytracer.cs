/*
 * Ray queries: the hit point along a ray with an optional layer mask, the kinetic-damage target
 * hit with its RaycastHit, and line-of-sight tests.
 */
using UnityEngine;
using Testable;

namespace Game {
	public interface IRaytracer {
		Vector3 traceRay(Vector3 origin, Vector3 direction);

		Vector3 traceRay(Vector3 origin, Vector3 direction, int mask);

		IKineticDamage traceRayToDamageable(Vector3 origin, Vector3 direction, out RaycastHit hit);

		bool lineOfSightBetweenPoints(Vector3 a, Vector3 b);
	}
}
