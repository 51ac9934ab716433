using Game;

/// <summary>
/// Writes each message to the Unity log, after the prefix when one is set.
/// </summary>
public class UnityLogger : ILogger
{
	private string tag = string.Empty;

	public string prefix { set { tag = value + ": "; } }

	public void Log(string format, params object[] args)
	{
		UnityUtil.DebugLog(tag + format, args);
	}
}
