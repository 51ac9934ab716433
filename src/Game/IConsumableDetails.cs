/*
 * Exposes a consumable's cost, quantity, capacity ceiling and an infinite flag.
 */
namespace Game {

	public interface IConsumableDetails {
		
		int cost ();
		
		int quantity ();
		
		int maxCapacity ();
		
		bool infinite ();
	}
}
