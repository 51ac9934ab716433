/*
 * Analytics event categories with lowercase names, so ToString yields lowercase text.
 */
namespace Game {
	public enum EventCategory {
		gameplay, financial, research, install, achievement, strategy, clicks, referrals
	}
}
