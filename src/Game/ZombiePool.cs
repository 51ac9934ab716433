/*
 * Keeps a fixed set of 20 zombies that are created up front and deactivated. TakeAndInitialise
 * hands them out, and every half second any that report the GONE state are taken back. A zombie
 * sits either in the cache queue or in the spawned list, never in both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Testable;
using Ninject;

namespace Game
{	
	[GameObjectBoundary]
	public class ZombiePool : Testable.TestableComponent {

		public const int maxConcurrentZombies = 20;
		private Queue<Zombie> cache = new Queue<Zombie> ();
		private AutoResettingCountdownTimer timer;

		public ZombiePool(IGameObject obj, IKernel kernel, AutoResettingCountdownTimer timer): base(obj)
		{
			this.timer = timer;
			timer.interval = 0.5f;
			spawned = new List<Zombie>();

			for(int i = 0; i < maxConcurrentZombies; i++)
			{
				Zombie z = kernel.Get<Zombie>();
				z.Obj.setActiveRecursively(false);
				cache.Enqueue(z);
			}
		}

		public List<Zombie> spawned { get; private set;}
		
		public int totalEverSpawned { get; private set;}

		public override void Update ()
		{
			if(timer.checkAndReset()){
				// FindAll builds a separate list, so removing items from spawned inside the loop
				// is allowed. Reclaimed zombies are left as they are until TakeAndInitialise
				// reactivates them.
				List<Zombie> gone = spawned.FindAll (item => item.getState () == ZombieState.GONE);
				for(int i =0; i < gone.Count; i++)
				{
					Zombie item = gone[i];
					cache.Enqueue (item);
					spawned.Remove (item);
				}
			}
		}

		public void clearAllZombies()
		{
			// Destroyed zombies are not re-queued, so each call lowers how many zombies the pool
			// can hand out.
			foreach(Zombie z in spawned)
			{
				z.Obj.Destroy();
			}
			spawned.Clear ();
		}

		/**
		 * Caller must ensure there are enough available with canSpawn (method).
		 * 	See UnityZombieSpawner.spawn (method).
		 */
		public Zombie TakeAndInitialise (Vector3 position, float health, float speedMult, float attackSpeedMult)
		{
			if(cache.Count > 0)
			{
				Zombie next = cache.Dequeue ();
				spawned.Add(next);
				
				next.Obj.Transform.Position = position;
				next.initialise (health, speedMult, attackSpeedMult);
				next.Obj.setActiveRecursively(true);
				totalEverSpawned ++;
				return next;
			}
			return null; // should only be reached if underlying collections are being manipulated externally. Error.
		}
		
		public int numAvailableToSpawn ()
		{
			return cache.Count;
		}
		
		/// <summary>
		/// Counts every taken zombie not yet reclaimed, including dead ones still waiting for the
		/// GONE check; zombiesAlive instead asks each zombie's alive().
		/// </summary>
		public int numZombiesAlive(){
			return spawned.Count;
		}
		
		public bool canSpawn ()
		{
			return cache.Count > 0;
		}
		
		public bool zombiesAlive()
		{
			for(int i =0; i < spawned.Count; i++)
			{
				Zombie item = spawned[i];
				if (item.alive())
				{
					return true;
				}
			}
			return false;
		}
	}
}
