/*
 * Exposes the current difficulty tier.
 */
namespace Game {
	public interface IGameUtil {
		Difficulty getCurrentDifficulty();
	}
}
