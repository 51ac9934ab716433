namespace Game {
	public interface ILogger {
		/// <summary>
		/// Put before every message, to tell the writers apart.
		/// </summary>
		string prefix { set; }

		void Log(string format, params object[] args);
	}
}
