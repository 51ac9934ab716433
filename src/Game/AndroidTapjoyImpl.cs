/*
 * Implements ITapJoyPlugin over the static AndroidTapjoyPlugin calls, and the constructor connects
 * and initialises the plugin. ready holds only once both connection fields are set. Before that,
 * queries return 0, getTapPoints does nothing, and spending or awarding throws; TapjoyProxy avoids
 * the throw by checking ready first.
 */
using System;
using System.Runtime.CompilerServices;

namespace Game
{
	public class AndroidTapjoyImpl : ITapJoyPlugin
	{
		public AndroidTapjoyImpl()
		{
			// Attaches the calling thread to the Java VM before any plugin call is made on it.
			JavaVM.AttachCurrentThread ();

			AndroidTapjoyPlugin.EnableLogging (true);
			AndroidTapjoyPlugin.SetCallbackHandler ("TapjoyCallbackHandler");

			AndroidTapjoyPlugin.RequestTapjoyConnect ("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
			AndroidTapjoyPlugin.InitVideoAd ();
			AndroidTapjoyPlugin.SetEarnedPointsNotifier ();

			AndroidTapjoyPlugin.SetUserDefinedColorWithIntValue (0x00005599);
			AndroidTapjoyPlugin.InitVirtualGoods ();
		}

		public int QueryTapPoints()
		{
			if (ready == true) {
				return AndroidTapjoyPlugin.QueryTapPoints ();
			} else {
				return 0;
			}
		}

		public void ShowOffers()
		{
			AndroidTapjoyPlugin.ShowOffers ();
		}

		public void getTapPoints()
		{
			if (this.ready == true) {
				AndroidTapjoyPlugin.GetTapPoints ();
			}
		}

		public bool ready
		{
			get{
				return AndroidTapjoyPlugin.tapjoyConnect != null && AndroidTapjoyPlugin.tapjoyConnectInstance != null;
			}
		}

		public void SpendTapPoints(int quantity)
		{
			if (!ready) {
				throw new Exception ();
			}

			AndroidTapjoyPlugin.SpendTapPoints (quantity);
		}

		public void AwardTapPoints(int quantity)
		{
			if (!ready) {
				throw new Exception ();
			}

			AndroidTapjoyPlugin.AwardTapPoints (quantity);
		}
	}
}
