/*
 * Pushes its rigidbody on a kinetic hit with a force along the incoming direction, scaled by the
 * amount and applied at the hit point.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
class UnityKineticBulletReactor : UnityKineticDamageComponent
{
    Rigidbody body;

    // Use this for initialization
    public void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    public override void kineticDamage(Vector3 location, Vector3 incidentDirection, Vector3 normal, float amount)
    {
        body.AddForceAtPosition(incidentDirection * amount, location);
    }
}
