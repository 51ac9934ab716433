/*
 * Adds a new NavMeshAgent to the object and forwards settings to it. The speed read at
 * construction is the base for every multiplier. With a base of 3.5, setSpeedMultiplier(2) gives 7
 * and a later setSpeedMultiplier(0.5) gives 1.75, not 3.5.
 */
using UnityEngine;
using Testable;

/// <summary>
/// A NavMeshAgent added to the object; speed multipliers scale the agent's starting speed.
/// </summary>
public class UnityNavmeshAgent : INavmeshAgent
{
	private NavMeshAgent agent;
	private float defaultSpeed;

	public UnityNavmeshAgent(GameObject obj)
	{
		agent = obj.AddComponent<NavMeshAgent>();
		defaultSpeed = agent.speed;
	}

	public bool Enabled { set { agent.enabled = value; } }
	public float radius { set { agent.radius = value; } }
	public float BaseOffset { set { agent.baseOffset = value; } }
	public ObstacleAvoidanceType obstacleAvoidanceType { set { agent.obstacleAvoidanceType = value; } }

	public void onPlacedOnNavmesh()
	{
		// Warping to the current position re-seats the agent on the navmesh where the object now
		// stands.
		agent.Warp(agent.transform.position);
	}

	public void setDestination(Vector3 destination)
	{
		agent.SetDestination(destination);
	}

	public void setSpeedMultiplier(float multiplier)
	{
		agent.speed = defaultSpeed * multiplier;
	}
}
