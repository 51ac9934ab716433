/*
 * Credits the player's starting funds, then keeps only the spawners nearest the player by path
 * length enabled. A coroutine measures each spawner's path to the player and sorts the spawners by
 * it. It then enables the first activateTopN spawners and disables the rest. Once the player's
 * object is destroyed, it stops and deactivates this object.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using Ninject;
using Game;

public class GauntletController : MonoBehaviour {
	public int activateTopN = 2;
	public int startingFunds = 1000;

	public void Start() {
		finder = UnityInjector.get().Get<IPathfinder>();
		spawners = FindObjectsOfType(typeof(GauntletSpawner)).Select(x => (GauntletSpawner)x).ToArray();
		// distances stays index-aligned with spawners throughout.
		distances = new float[spawners.Length];
		
		player = UnityInjector.get().Get<Player>();
		player.CreditFunds(startingFunds);
		
		// StartCoroutine runs updateActive only up to its first yield, before anything is enabled,
		// so disabling the spawners afterwards is never undone.
		StartCoroutine(updateActive());
		
		//start them off disabled
		foreach (var spawner in spawners)
			spawner.enabled = false;
	}
	
	private IEnumerator updateActive() {
		WaitForSeconds waiter = new WaitForSeconds(0.2f);

		while (true) {
			if (player.soldier.Obj.destroyed) { //player's dead for some reason
				gameObject.active = false;
				yield break;
			}

			for (int t = 0; t < spawners.Length; t++) {
				if (player.soldier.Obj.destroyed)
					yield break;
				
				//resolve the distance between the spawner and the player
				distances[t] = finder.getPath(spawners[t].transform.position, player.soldier.Obj.Transform.Position).getSquaredLength();
				
				// One measurement per 0.2 s spreads path queries across frames, so a full pass
				// over 5 spawners takes about 1 s.
				yield return waiter;
			}

			//sort the array
			System.Array.Sort(distances, spawners);

			for (int t = 0; t < spawners.Length; t++) {
				GauntletSpawner spawner = spawners[t];
				
				// With the default of 2, only the two nearest spawn; if there are fewer spawners
				// than activateTopN, all of them are enabled.
				if (t < activateTopN)
					spawner.enabled = true;
				else
					spawner.enabled = false;
			}
		}
	}
	
	private GauntletSpawner[] spawners;
	private float[] distances;
	
	private IPathfinder finder;
	private Player player;
}
