/*
 * Talks to the referral service through blocking HTTP GETs, each built from one configured base
 * URL plus a query string. register and submitReferal catch every exception, log it, and fall back
 * to null or UNAVAILABLE. pollForReferals instead lets network and parse errors propagate to its
 * caller.
 */
using System;
using System.IO;
using System.Net;


namespace Game {
	public class ReferralsHttpAdapter : IReferralsAdapter {
		private ILogger logger;
		private string baseUrl;
		private WebClient client = new WebClient();

		public ReferralsHttpAdapter([Ninject.Named("referralsServiceUrl")] string referralsUrl, ILogger logger) {
			// A configured base X yields requests such as X/referral?poll=true&id=abc.
			this.baseUrl = referralsUrl + "/referral";
			this.logger = logger;
		}

		public string register() {
			try {
				return doGet(getUrl("?register=true"));
			} catch (Exception ex) {
				logger.Log(ex.Message);
				logger.Log("Error communicating with referrals server.");
			}
			return null;
		}

		public ReferralsAdapterResponse submitReferal(string me, string them) {
			try {
				logger.Log("Submitting...");
				string url = getUrl(string.Format("?submit=true&me={0}&them={1}", me, them));
				string response = doGet(url);
				logger.Log(response);
				// The response text must name an enum member; anything else throws and becomes
				// UNAVAILABLE below.
				return (ReferralsAdapterResponse) Enum.Parse(typeof(ReferralsAdapterResponse), response);
			} catch (Exception ex) {
				logger.Log(ex.Message);
				logger.Log("Error communicating with referrals server.");
				return ReferralsAdapterResponse.UNAVAILABLE;
			}
		}

		public int pollForReferals(string id) {
			return int.Parse(doGet(getUrl(string.Format("?poll=true&id={0}", id))));
		}

		private string doGet(string url) {
			using (StreamReader reader = new StreamReader(client.OpenRead(url))) {
				return reader.ReadToEnd();
			}
		}

		private string getUrl(string extension) {
			return baseUrl + extension;
		}
	}
}
