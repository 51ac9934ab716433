/*
 * Finds the nearest damageable object inside a sphere that can be seen, either directly or along a
 * pathfinder route. Both search methods get the colliders and a fill count from the physics
 * helper. They order the filled part of the array by distance from the search point and return the
 * first candidate that passes a line-of-sight check, or null. The comparer is a shared field, and
 * its origin is overwritten before each sort.
 */
using System;
using Testable;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Game
{
  public class NavigationUtil
  {
    private PhysicsUtil physics;
    private IPathfinder finder;
    private KineticComparer comparer = new KineticComparer();

    public NavigationUtil(IPathfinder finder, PhysicsUtil physics)
    {
      this.finder = finder;
      this.physics = physics;
    }

    public IKineticDamage findDamageableInRadiusWithLineOfSight(
        Vector3 location,
        float radius,
        int mask)
    {
      int numberOfColliders;
      IKineticDamage[] damagers = physics.AllClosestInOverlapSphere(location, radius, mask, out numberOfColliders);

      this.comparer.origin = location;
      // Sorts only the first numberOfColliders entries, which are the slots the physics call
      // filled; later slots are left as they are.
      Array.Sort(damagers, 0, numberOfColliders, comparer);

      for (int i = 0; i < numberOfColliders; ++i)
      {
        IKineticDamage damage = damagers[i];

        if (damage == null)
        {
          break;
        }

        if (physics.lineOfSight(location, damage.getLocation()))
        {
          return damage;
        }
      }

      return null;
    }

    public IKineticDamage findDamageableInRadiusWithLineOfSightPath(
        Vector3 location,
        float radius,
        int mask)
    {
      int numberOfColliders;
      IKineticDamage[] damagers = physics.AllClosestInOverlapSphere(location, radius, mask, out numberOfColliders);

      // Null entries get float.MaxValue as their key, so they sort after every real candidate, and
      // the loop below stops at the first one.
      IEnumerable<IKineticDamage> firstOnly = from it in damagers.Take(numberOfColliders)
        orderby it == null
          ? float.MaxValue 
          : Vector3.Distance(location, it.getLocation())
        select it;

      foreach (IKineticDamage damage in firstOnly)
      {
        if (damage == null)
        {
          break;
        }

        if (validate(location, damage))
        {
          return damage;
        }
      }

      return null;
    }

    private bool validate(Vector3 source, IKineticDamage damageable)
    {
      Vector3[] path = this.finder.getPath(source, damageable.getLocation());

      // With fewer than two waypoints, the check falls back to a direct line from the source to
      // the target.
      if (path.Length <= 1)
      {
        return physics.lineOfSight(source, damageable.getLocation());
      }
      else if (path.Length == 2)
      {
        return physics.lineOfSight(path[0], path[1]);
      }

      // For longer paths, each consecutive pair of waypoints must see each other, and the final
      // waypoint must see the target; e.g. with three points, segments 0-1 and 1-2 are checked,
      // then point 2 to the target.
      for (int i = 0; i < path.Length; ++i)
      {
        if (i == path.Length - 1)
        {
          return physics.lineOfSight(path[path.Length - 1], damageable.getLocation());
        }

        if (!physics.lineOfSight(path[i], path[i + 1]))
        {
          return false;
        }
      }

      return true;
    }

    public class KineticComparer : IComparer<IKineticDamage>
    {
      public Vector3 origin;
      public int Compare(IKineticDamage x, IKineticDamage y)
      {
        // Compares squared distances to the origin and reduces the difference to its sign; e.g. 4
        // - 9 = -5 gives -1, so x sorts first.
        float result = 
          MyMath.squaredDistance(x.getLocation(), origin) - MyMath.squaredDistance(y.getLocation(), origin);

        if (result < 0)
          return -1;
        else if (result > 0)
          return 1;
        else
          return 0;
      }
    }
  }
}
