using UnityEngine;
using Game;

class UnityKineticDamageComponent : MonoBehaviour, IKineticDamage
{
	public UnityKineticDamageComponent() {}
	/// <summary>
	/// Calls forward here once wrap is set. Until then, and in the reactor subclasses that never
	/// set it, the component answers for itself: damageable, of its own type, at its own position.
	/// </summary>
	public IKineticDamage wrap{get;set;}
	public EntityType type;

	public virtual void kineticDamage(Vector3 location, Vector3 incidentDirection, Vector3 normal, float amount)
	{
		if (wrap != null)
		{
			wrap.kineticDamage(location, incidentDirection, normal, amount);
		}
	}

	public bool currentlyDamageable()
	{
		return wrap == null || wrap.currentlyDamageable();
	}

	public EntityType getType()
	{
		return wrap == null ? type : wrap.getType();
	}

	public Vector3 getLocation()
	{
		return wrap == null ? transform.position : wrap.getLocation();
	}
}
