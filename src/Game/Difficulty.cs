/*
 * Three difficulty tiers, declared in the order bronze, silver, gold.
 */
namespace Game {
	public enum Difficulty {
		BRONZE,
		SILVER,
		GOLD
	}
}
