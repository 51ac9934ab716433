/*
 * Counts whole seconds from Start and shows them as MM:SS on the required SpriteText. When the
 * game ends, the count is reported as a survival time.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpriteText))]
[AddComponentMenu("Fenmerex/Endless/CountupTimer")]
public class CountupTimer : MonoBehaviour {
	private SpriteText text;
	private int survived;
	
	private void Start() {
		text = GetComponent<SpriteText>();
		Game.EventManager.scopedInstance().OnGameOver += onGameOver;
		StartCoroutine(count());
	}

	private void onGameOver(bool victorious) {
		AchievementManager.registerNewSurvivalTime(System.TimeSpan.FromSeconds(survived));
	}
	
	private IEnumerator count() {
		WaitForSeconds waiter = new WaitForSeconds(1f);
		
		while (true) {
			yield return waiter;
			survived++;

			// e.g. survived = 125 gives 02:05; minutes are not capped, so past 99 the first field
			// just widens.
			int minutes = survived / 60;
			int seconds = survived % 60;
			
			text.Text = string.Format("{0:00}:{1:00}", minutes, seconds);
		}
	}
}
