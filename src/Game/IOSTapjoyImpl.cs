namespace Game {
    using UnityEngine;

    /// <summary>
    /// iOS binding that forwards every call straight to the native Tapjoy plugin.
    /// </summary>
    public class IOSTapjoyImpl : ITapJoyPlugin {
		private ILogger logger;
		
		public IOSTapjoyImpl(ILogger logger) {
			this.logger = logger;
			
			//register a callback handler that lets us get messages
			// back from the native Tapjoy SDK
			TapjoyPluginIOS.SetCallbackHandler("TapjoyCallbackHandler");

			// connect to the Tapjoy servers
			TapjoyPluginIOS.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");

			// set the tapjoy screen transition effect
			TapjoyPluginIOS.SetTransitionEffect(10);

			// set the tapjoy offer banner background color
			TapjoyPluginIOS.SetUserDefinedColorWithIntValue(0x808080);

			// after we are connected to the Tapjoy servers, get the latest count of Tap Points
			// because it will be updated asynchronously by Tapjoy
			TapjoyPluginIOS.GetTapPoints();

			// disable featured app ad
			TapjoyPluginIOS.SetFeaturedAppDisplayCount(-1);

			//initialise video ads
			TapjoyPluginIOS.InitVideoAd();
			TapjoyPluginIOS.SetVideoCacheCount(5);

			//initialise virtual goods
			TapjoyPluginIOS.InitVirtualGoods();
		}
		
	    // ask Tapjoy to display a full screen View Controller containing
        // a list of offers that the user can complete
        public void ShowOffers() {
			TapjoyPluginIOS.ShowOffers();
        }
        
		public int QueryTapPoints() {
			// Returns the value cached on the native side; it is current only after a GetTapPoints
			// callback has arrived.
			return TapjoyPluginIOS.QueryTapPoints();
		}
		
        public void getTapPoints() {
			TapjoyPluginIOS.GetTapPoints();
		}
		
        public void SpendTapPoints(int quantity) {
			logger.Log("TapjoyImpl spending {0}", quantity);
			TapjoyPluginIOS.SpendTapPoints(quantity);
        }
        
        public void AwardTapPoints(int quantity) {
			logger.Log("TapjoyImpl awarding {0}", quantity);
			TapjoyPluginIOS.AwardTapPoints(quantity);
        }

        public bool ready {
            get {
				// Ready only when the native tap points status equals 1.
				return TapjoyPluginIOS.GetTapPointsStatus() == 1;
            }
        }
	}
}
