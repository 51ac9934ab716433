/*
 * Wraps an IPhysics with overlap and raycast helpers that return IKineticDamage hits. Overlap
 * queries fill arrays kept on the instance, so results stay valid only until the next query of the
 * same kind. Line of sight is tested only against the scenery layers fixed at construction.
 */
using Testable;
using UnityEngine;

namespace Game
{	
	public class PhysicsUtil
	{
		private IPhysics physics;
		private int sceneryMask;

		public PhysicsUtil (IPhysics physics, ILayerMask mask)
		{
			this.physics = physics;
			// Bitmask with the bits of both named layers set; for example, layers 8 and 9 give
			// 0x300.
			sceneryMask = 1 << mask.NameToLayer("Scenery") | 1 << mask.NameToLayer("PLAYER CONTAINING");
		}

		/// <summary>
		/// A one-slot buffer reused by every call, so OverlapSphere reports at most the first
		/// overlap.
		/// </summary>
		private IKineticDamage[] cache = new IKineticDamage[1];
		public IKineticDamage OverlapSphere(Vector3 location, float radius, int mask)
		{
			if (0 < physics.OverlapSphere(ref cache, location, radius, mask))
			{
				return cache[0];
			}
			return null;
		}

		public bool lineOfSight(Vector3 source, Vector3 destination)
		{
			Vector3 unitVec = destination - source;
			float length = unitVec.magnitude;
			unitVec /= length;

			RaycastHit hit = new RaycastHit();
			// True only when nothing on the scenery layers lies between the two points.
			return (!physics.Raycast(source, unitVec, out hit, length, sceneryMask));

		}

		/// <summary>
		/// The same 100-slot array is returned on every call, and only its first count entries
		/// belong to the latest query.
		/// </summary>
		private IKineticDamage[] closestCache = new IKineticDamage[100];
		public IKineticDamage[] AllClosestInOverlapSphere(Vector3 location, float radius, int mask, out int count)
		{
			count = physics.OverlapSphere(ref closestCache, location, radius, mask);
			return closestCache;
		}

		public IKineticDamage ClosestInOverlapSphere(Vector3 location, float radius, int mask)
		{
			int count;
			IKineticDamage[] inRange = AllClosestInOverlapSphere(location, radius, mask, out count);
			float closest = float.MaxValue;
			IKineticDamage entity = null;
			// Scans on squared distance. Ties keep the earlier entry, and a count of zero returns
			// null.
			for (int i = 0; i < count; i++)
			{
				float distanceSquared = MyMath.squaredDistance(inRange[i].getLocation(), location);
				if (distanceSquared < closest)
				{
					closest = distanceSquared;
					entity = inRange[i];
				}
			}
			return entity;
		}
	}
}
