/*
 * Level result: none, bronze, silver, gold, or abandon.
 */
namespace Game {
	public enum LevelProgress {
		NONE, BRONZE, SILVER, GOLD, ABANDON
	}
}
