/*
 * Platform hooks that do nothing, while still reporting Twitter as available.
 */
using UnityEngine;
using Testable;

namespace Game {
    public class DefaultPlatformUtil : IPlatformUtil {
        public DefaultPlatformUtil() { }

        public bool twitterAvailable { get { return true; } }

        public void launchTwitter(string tweetText, string url) { }

        public void launchReviewRequest() { }
    }
}
