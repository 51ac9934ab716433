/*
 * Receives string callbacks by method name and passes them to the injected TapjoyNotifier. The
 * connect success and fail callbacks only log, and every other callback logs and then forwards the
 * message unchanged. Start must run before any callback, since logger and tapjoyNotifier are set
 * there.
 */
using UnityEngine;
using Game;
using Ninject;

public class TapjoyCallbackHandler : MonoBehaviour
{
	public const string GAME_OBJECT_NAME = "TapjoyCallbackHandler";
	private TapjoyNotifier tapjoyNotifier;
	private ILogger logger;

	public TapjoyCallbackHandler()
	{ }

	public void Start()
	{
		logger = UnityInjector.get().Get<ILogger>();
		logger.prefix = "TAPJOY_CALLBACKHANDLER";
		// DontDestroyOnLoad keeps the handler across scene loads. The fixed name lets anything
		// that looks the object up by name find it.
		DontDestroyOnLoad(this.gameObject);
		this.gameObject.name = GAME_OBJECT_NAME;
		tapjoyNotifier = UnityInjector.get().Get<TapjoyNotifier>();
	}

	public void TapjoyConnectSuccess(string message)
	{
		logger.Log("TapjoyConnectSuccess");
	}
	
	public void TapjoyConnectFail(string message)
	{
		logger.Log("TapjoyConnectFail");
	}
	
	/// <summary>
	/// Every forwarding callback passes the raw message string to the matching TapjoyNotifier fire
	/// method.
	/// </summary>
	public void TapPointsLoaded(string message)
	{
		logger.Log("TappointsLoaded");
		tapjoyNotifier.fireTapPointsLoaded(message); 
	}
	
	public void TapPointsLoadedError(string message)
	{
		logger.Log("TapPointsLoadedError");
		tapjoyNotifier.fireTapPointsLoadError(message);
	}
	
	public void TapPointsSpent(string message)
	{
		logger.Log("Tapjoy - TapjoyConnectSuccess");
		tapjoyNotifier.fireTapPointsSpent(message);
	}
	
	public void TapPointsSpendError(string message)
	{
		logger.Log("Tapjoy - points spend error");
		tapjoyNotifier.fireTapPointsSpendError(message);
	}
	
	public void TapPointsAwarded(string message)
	{
		logger.Log("Tapjoy - points awarded");
		tapjoyNotifier.fireTapPointsAwarded(message);
	}
	
	public void TapPointsAwardError(string message)
	{
		logger.Log("Tapjoy - points award error");
		tapjoyNotifier.fireTapPointsAwardError(message);
	}

	public void CurrencyEarned(string message)
	{
		logger.Log("Tapjoy - currency earned");
		tapjoyNotifier.fireCurrencyEarned(message);
	}
}
