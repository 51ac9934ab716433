/*
 * Zombie states, declared from shuffling and lunging through dying or gibbing to corpse and gone.
 */
namespace Game {
	public enum ZombieState {
		SHUFFLING,
		LUNGING,
		DYING,
		GIBBING,
		CORPSE,
		GONE
	}
}
