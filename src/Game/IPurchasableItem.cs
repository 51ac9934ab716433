/*
 * Purchasable item contract: a cost, a purchase check and a purchase callback.
 */
namespace Game {
	interface IPurchasableItem {
		int getCost();
		
		bool canPurchase();
		
		void onPurchase();
	}
}
