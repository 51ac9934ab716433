/*
 * Analytics logging tied to the current level, with an optional label and integer value.
 */
namespace Game {
	public interface IAnalytics {
		void logEventFromCurrentLevel(EventCategory category, string action);

		void logEventFromCurrentLevel(EventCategory category, string action, string label, int value);
	}
}
