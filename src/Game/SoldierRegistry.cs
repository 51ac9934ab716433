/*
 * Keeps the registered soldiers in a list and republishes them as an array snapshot after every
 * change. The closest-soldier lookup sorts that snapshot in place by distance to the query point.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	public class SoldierRegistry
	{
		private List<Soldier> soldierList = new List<Soldier>();
		private SoldierComparer comparer = new SoldierComparer();

		public SoldierRegistry()
		{
			// Gives soldiers an empty array before anything registers.
			onSoldiersChanged();
		}

		public Soldier[] soldiers
		{
			get;
			private set;
		}

	

		public Soldier getClosestSoldierToPoint(Vector3 point)
		{
			comparer.point = point;
			// Reorders the public soldiers array itself, so callers holding it see it sorted. With
			// no soldiers registered, soldiers[0] throws IndexOutOfRangeException.
			Array.Sort(soldiers, comparer);
			return soldiers[0];
		}

		public void register(Soldier soldier)
		{
			// A duplicate registration throws instead of adding the same soldier twice.
			if (soldierList.Contains(soldier))
			{
				throw new ArgumentException();
			}
			soldierList.Add(soldier);
			onSoldiersChanged();
		}

		public void unregister(Soldier soldier)
		{
			// Removing an unknown soldier leaves the list as it was, but the array is still
			// rebuilt.
			soldierList.Remove(soldier);
			onSoldiersChanged();
		}

		private void onSoldiersChanged()
		{
			soldiers = soldierList.ToArray();
		}

		private class SoldierComparer : IComparer<Soldier>
		{
			public Vector3 point;
			public int Compare(Soldier x, Soldier y)
			{
				float distanceX = MyMath.squaredDistance(x.Obj.Transform.Position, point);
				float distanceY = MyMath.squaredDistance(y.Obj.Transform.Position, point);
				if (distanceX < distanceY)
				{
					return -1;
				}
				else if (distanceX > distanceY)
				{
					return 1;
				}
				return 0;
			}
		}
	}
}
