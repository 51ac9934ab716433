/*
 * When something enters its trigger, this component arms the injected AI soldier with its weapon
 * and infinite ammo, copies its shot delay, moves the soldier to the trigger and sets up its
 * navigation agent.
 */
using UnityEngine;
using Game;
using Ninject;

public class AIBehaviour : MonoBehaviour
{
	private Player player;
	public Weapon weapon;
	public float delayBetweenShots = 0.2f;

	public void Start()
	{
		player = UnityInjector.get().Get<Player>();
	}

	public void OnTriggerEnter()
	{
		var aiSoldier = UnityInjector.get().Get<AISoldier>();
		var ai = aiSoldier.soldier;
		ai.locker.HandleInGamePurchase(weapon);
		ai.getInventory().getItemAsDeployable().getAmmo().Infinite = true;
		aiSoldier.delayBetweenShots = delayBetweenShots;

		ai.Obj.Transform.Position = transform.position;
		ai.agent.onPlacedOnNavmesh();
		ai.agent.BaseOffset = 2.0f;
		ai.agent.radius = 2.0f;
		ai.agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

		// Removes only this component, so the setup runs once.
		Destroy (this);
	}
}
