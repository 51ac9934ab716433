using UnityEngine;
using Game;

namespace Testable {
	public interface IPhysics {
		bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int mask);

		/// <summary>
		/// Fills results with the damageable things touching the sphere, up to its length, and
		/// returns how many it filled.
		/// </summary>
		int OverlapSphere(ref IKineticDamage[] results, Vector3 location, float radius, int mask);

		/// <summary>
		/// The first repairable touching the sphere, or null.
		/// </summary>
		IRepairable GetRepairables(Vector3 location, float radius);
	}
}
