using UnityEngine;
using Game;

/// <summary>
/// The campaign level's game-over menu: brought in with the win or lose look when the level ends.
/// Its buttons send the HUD's controls (exit, restart).
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class GameOverMenuController : MonoBehaviour {
	public PackedSprite bg;

	public void Start() {
		EventManager.scopedInstance().OnGameOver += onGameOver;
		GetComponent<UIPanel>().Dismiss();
	}

	public void OnDestroy() {
		EventManager.scopedInstance().OnGameOver -= onGameOver;
	}

	private void onGameOver(bool victorious) {
		bg.PlayAnim(victorious ? "win" : "lose");
		GetComponent<UIPanel>().BringIn();
	}
}
