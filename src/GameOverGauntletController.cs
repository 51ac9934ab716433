/*
 * On game over it plays the win or lose background animation and sound, then brings in the
 * UIPanelSynchroniser found among its children. onExit returns to the map level.
 */
using UnityEngine;
using Ninject;
using Game;

public class GameOverGauntletController : MonoBehaviour {
	public PackedSprite bg;
	public AudioClip win;
	public AudioClip lose;
	
	private AudioSource source;
	
	public void Start() {
		// The handler comes from the injected EventManager instance, so it fires on whatever
		// instance the injector returns.
		UnityInjector.get().Get<EventManager>().OnGameOver += new EventManager.GameOver(onGameOver);
		source = GetComponent<AudioSource>();
	}
	
	private void onGameOver(bool victorious) {
		if (victorious) {
			bg.PlayAnim("win");

			source.PlayOneShot(win);
		} else {
			bg.PlayAnim("lose");

			source.PlayOneShot(lose);
		}

		GetComponentInChildren<UIPanelSynchroniser>().BringIn();
	}

    public void onExit() {
        LoadingController.loadLevel("map");
    }
}
