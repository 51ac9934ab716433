/*
 * Pulses a red overlay whose peak opacity grows with the player's lost health. It deactivates
 * itself at full health, which stops Update, and each player-hit event turns it back on.
 */
using UnityEngine;
using Ninject;
using Game;

internal class DamageTintManager : MonoBehaviour {
	
	private PackedSprite tinter;
	private Soldier soldier;
	
	public void Start() {
		tinter = GetComponent<PackedSprite>();

		EventManager.OnPlayerHit += onHit;

		gameObject.active = false;

		Player player = UnityInjector.get().Get<Player>();
		soldier = player.soldier;
	}
	
	public void OnDestroy() {
		EventManager.OnPlayerHit -= onHit;
	}
	
	public void Update() {
		float health = soldier.Health;

        if (health == soldier.MaxHealth) {
            gameObject.active = false;
            return;
        }
		
		// Swings between 0 and 1 once per second of level time.
		float sin = (Mathf.Sin(Time.timeSinceLevelLoad * Mathf.PI * 2) + 1) * 0.5f;
		
		// e.g. max 100 and health 25 give 0.75; negative health is clamped to 0, so this never
		// exceeds 1.
		float damage = (soldier.MaxHealth - Mathf.Max(0, health)) / soldier.MaxHealth;
		
		tinter.SetColor(new Color(1, 0, 0, sin*damage));
	}
	
	private void onHit(float damage) {
		gameObject.active = true;
	}
}
