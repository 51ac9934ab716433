using UnityEngine;

namespace Testable {
	public interface INavmeshAgent {
		bool Enabled { set; }
		float radius { set; }
		float BaseOffset { set; }
		ObstacleAvoidanceType obstacleAvoidanceType { set; }
		/// <summary>
		/// Must be called after the object is moved by hand, so the agent walks on from there.
		/// </summary>
		void onPlacedOnNavmesh();
		void setDestination(Vector3 destination);
		/// <summary>
		/// Scales the agent's own starting speed, so repeated calls do not compound.
		/// </summary>
		void setSpeedMultiplier(float multiplier);
	}
}
