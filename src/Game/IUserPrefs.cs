/*
 * Key-value preference storage for ints, bools and strings, where each getter takes a fallback
 * default and strings can also be cleared.
 */
namespace Game {
	public interface IUserPrefs {
		int GetInt(string key, int defaultValue);
		void SetInt(string key, int value);

		bool GetBool(string key, bool defaultValue);
		void SetBool(string key, bool value);

		void clearString(string key);
		string GetString(string key, string defaultValue);
		void SetString(string key, string value);
	}
}
