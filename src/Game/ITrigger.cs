/*
 * Polled condition whose triggered call returns a bool.
 */
namespace Game {
	public interface ITrigger {
		bool triggered();
	}
}
