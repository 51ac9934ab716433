/*
 * A MonoBehaviour that forwards every IRepairable call to wrap, which must be assigned before any
 * call is made.
 */
using UnityEngine;

class UnityRepairableComponent : MonoBehaviour, Game.IRepairable
{
	public UnityRepairableComponent() {}
	public Game.IRepairable wrap{get;set;}

	public void repair(float amount)
	{
		wrap.repair(amount);
	}

	public bool isRepairable()
	{
		return wrap.isRepairable();
	}

	public Game.RepairableType getRepairableType()
	{
		return wrap.getRepairableType();
	}
}
