/*
 * Names the two kinds of repairable object: WALL and MONEY.
 */
namespace Game {
	public enum RepairableType {
		WALL,
		MONEY
	}
}
