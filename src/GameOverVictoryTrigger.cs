/*
 * Puts this object on the LIVING layer, and any collider entering its trigger fires a victorious
 * game over.
 */
using UnityEngine;
using Ninject;

[AddComponentMenu("Fenmerex/Util/GameOverVictoryTrigger")]
public class GameOverVictoryTrigger : MonoBehaviour {
	public void Start() {
		gameObject.layer = LayerMask.NameToLayer("LIVING");
	}
	
	public void OnTriggerEnter() {
		UnityInjector.get().Get<Game.EventManager>().FireOnGameOver(true);
	}
}
