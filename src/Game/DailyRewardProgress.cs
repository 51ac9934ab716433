/*
 * Daily reward streak stages, where every day past the second shares the last value.
 */
namespace Game {
	public enum DailyRewardProgress {
		DAY_0,
		DAY_1,
		DAY_2,
		DAY_3_OR_GREATER
	}
}
