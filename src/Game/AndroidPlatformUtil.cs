/*
 * Android's IPlatformUtil, with no members and no state of its own.
 */
using Testable;

namespace Game {
    public class AndroidPlatformUtil : IPlatformUtil {
        public AndroidPlatformUtil() { }
    }
}
