/*
 * Tracks the colliders touching this object's trigger and answers queries over them. FixedUpdate
 * empties the set and OnTriggerStay, which Unity runs after FixedUpdate, refills it, so results
 * reflect the latest physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityTargetEnumerator : MonoBehaviour, IEnumerable<Collider>
{
    /// <summary>
    /// Being a set, it keeps a collider reported twice in a step only once, and its iteration order
    /// is unspecified.
    /// </summary>
    private HashSet<Collider> objects = new HashSet<Collider>();

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.objects.GetEnumerator();
    }

    private void OnTriggerStay(Collider other)
    {
        objects.Add(other);
    }

    public void FixedUpdate()
    {
        // Clearing each step drops colliders that have left, since no exit callback is handled.
        objects.Clear();
    }

    public T findFirstTargetWithComponent<T>() where T : Component
    {
        foreach (var target in objects)
        {
            var found = target.GetComponent<T>();
            if (null != found)
                return found;
        }
        return null;
    }

    public Collider getFirstTarget()
    {
        if (this.objects.Count == 0)
            return null;
        // Yields an arbitrary member, not the earliest to enter.
        var enumerator = this.objects.GetEnumerator();
        enumerator.MoveNext();
        return enumerator.Current;
    }

    public Game.IKineticDamage firstDamageableTarget()
    {
        if (this.hasTarget())
        {
            foreach (var target in this.objects)
            {
                // Unity's overloaded equality makes a destroyed collider compare equal to null.
                if (null == target)
                {
                    // destroyed object
                    continue;
                }
                var damage = target.gameObject.GetComponent<UnityKineticDamageComponent>();
                // A target that has the component but is not currently damageable is skipped.
                if (damage != null &&
                    damage.currentlyDamageable())
                {
                    return damage;
                }
            }
        }
        return null;
    }

    public IEnumerator<Collider> getAllTargets()
    {
        return this.objects.GetEnumerator();
    }

    public bool hasTarget()
    {
        return (this.objects.Count > 0);
    }

    public IEnumerator<Collider> GetEnumerator()
    {
        return this.objects.GetEnumerator();
    }
}
