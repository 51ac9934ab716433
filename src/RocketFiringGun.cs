/*
 * Fires by spawning a rocket object, placing it at the origin and turning it to face along the
 * direction.
 */
using UnityEngine;
using Game;
using Testable;

/// <summary>
/// Gun for the rocket launcher that spawns a rocket carrying the configured damage.
/// </summary>
class RocketFiringGun : IFireable {
	private float damage;
    private IResourceLoader loader;

    public RocketFiringGun(IResourceLoader loader) {
        this.loader = loader;
    }

	public void setDamage(float damage) {
		this.damage = damage;
	}
	
    public bool fire(Vector3 origin, Vector3 direction) {
        var gameObject = loader.instantiate("rocket");
        gameObject.Transform.Position = origin;
        gameObject.Transform.LookAt(origin + direction * 10);
        // Damage is copied only when the object is a Unity wrapper; any other wrapper leaves the
        // rocket with its own default damage. Fire always reports success.
        if (gameObject is UnityGameObject) {
            var rawObject = (gameObject as UnityGameObject).obj;
            var rocket = rawObject.GetComponent<RocketBehaviour>();
            rocket.damage = damage;
        }
        return true;
    }
}
