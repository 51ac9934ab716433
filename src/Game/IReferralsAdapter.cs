/*
 * Referral service calls to register an id, submit a referral, and poll for an integer.
 */
namespace Game {
	public interface IReferralsAdapter {
		string register();
		ReferralsAdapterResponse submitReferal(string myId, string theirId);
		int pollForReferals(string id);
	}
}
