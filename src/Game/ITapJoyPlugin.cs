namespace Game {
	public interface ITapJoyPlugin {

		/// <summary>
		/// Queries for a user's TapPoints totals.
		/// </summary>
	    /// <returns>User's current TapPoints total</returns>
		int QueryTapPoints();

		/// <summary>
		/// Gets user's Tap Points for your application in the corresponding currency you've specified for your
		/// app on Tapjoy.com.
		/// </summary>
		void getTapPoints();
		
		/// <summary>
		/// Spend the user's Tap Points via Tap Points Unity SDK. This should not be used if you are using server-to-server technology.
		/// </summary>
		/// <param name="quantity">The amount of points to spend.</param>
		void SpendTapPoints(int quantity);
		
		/// <summary>
		/// Award the user's Tap Points via Tap Points Unity SDK. This should not be used if you are using server-to-server technology.
		/// </summary>
		/// <param name="quantity">The amount of points to award.</param>
		void AwardTapPoints(int quantity);
		
		bool ready{get;}
		
		/// <summary>
		/// Shows offers, for a particular app currency, to user via offer-wall.
		/// </summary>
		void ShowOffers();
	}
}

public enum TapjoyBannerAdSize {
	TJC_AD_BANNERSIZE_320X50,
	TJC_AD_BANNERSIZE_640X100,
	TJC_AD_BANNERSIZE_768X90
}
