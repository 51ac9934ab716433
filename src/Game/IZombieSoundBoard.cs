/*
 * Zombie sound cues for attack, pain, impact, swipe and death.
 */
namespace Game {
	public interface IZombieSoundBoard {
		void playAttackSound();
		void playPainSound();
		void playImpactSound();
		void playSwipeSound();
		void playDieSound();
	}
}
