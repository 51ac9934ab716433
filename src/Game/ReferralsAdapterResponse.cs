/*
 * Referral submission outcomes; the HTTP adapter parses server text into these names.
 */
namespace Game {
	public enum ReferralsAdapterResponse {
		OK,
		FAIL,
		UNAVAILABLE
	}
}
