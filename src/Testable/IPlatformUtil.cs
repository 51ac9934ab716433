namespace Testable {
	/// <summary>
	/// Platform services (twitter, store reviews); each platform's class carries its own.
	/// </summary>
	public interface IPlatformUtil {
	}
}
