/*
 * Reports Twitter as available, but launching a tweet does nothing.
 */
using Testable;
using UnityEngine;

namespace Game {
	public class IOSPlatformUtil : IPlatformUtil {
        public IOSPlatformUtil() { }

        public bool twitterAvailable { get { return true; } }  

        public void launchTwitter(string tweetText,string url) {
		}
    }
}
