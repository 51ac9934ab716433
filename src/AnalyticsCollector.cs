/*
 * Forwards gameplay, purchase, research and review events to the attached Google component's
 * logEvent. The first argument is a label built from the current level name, and the second is an
 * EventCategory name. Start subscribes every handler and OnDestroy removes them. The per-level
 * game-over event is subscribed again on each level load, and a prefs flag makes the install event
 * go out once.
 */
using Game;
using UnityEngine;
using System;

[RequireComponent(typeof(Google))]
class AnalyticsCollector : MonoBehaviour, IAnalytics
{
	private Google google;
    private float startTime;
    private static String analyticsFirstBootKey = "com.solsavan.corpus.analytics.firstboot"; 

	public void Start()
	{
		google = GetComponent<Google>();

        // Subscribes to the game-over event of the current scoped event manager; OnDestroy
        // unsubscribes only from whichever scoped instance exists at that time.
        EventManager.scopedInstance().OnGameOver += onGameOver;
        EventManager.OnControlTapped += onEvent;
		BillingManager.onProductPurchaseAttempted += onPurchaseAttempted;
		BillingManager.onProductPurchaseSucceeded += onPurchaseSucceeded;
		BillingManager.onProductPurchaseCancelled += onPurchaseCancelled;
		BillingManager.onProductPurchaseFailed += onPurchaseFailed;
		BillingManager.onProductPurchaseRefunded += onPurchaseRefunded;
		EventManager.OnWeaponResearched += onWeaponResearched;
		LabController.OnreviewRequest += onReviewRequest;

		var selector = OrchestratorSelector.getInstance();
        // Without a selector no target is known, so the start-up gameplay event is skipped.
        if(null != selector) {
			google.logEvent (Application.loadedLevelName, EventCategory.gameplay.ToString(), selector.getCurrentTarget().ToString() );
        }

		var prefs = new UnityUserPrefs ();
		// The flag defaults to true, so a missing key means first run; clearing it before logging
		// makes later starts skip the install event.
		if (prefs.GetBool (analyticsFirstBootKey, true)) {
			prefs.SetBool (analyticsFirstBootKey, false);
			google.logEvent (Application.loadedLevelName, EventCategory.install.ToString(), "installed");
		}
	}

	public void OnDestroy()
	{
		EventManager.scopedInstance().OnGameOver -= onGameOver;
		EventManager.OnControlTapped -= onEvent;
		BillingManager.onProductPurchaseAttempted -= onPurchaseAttempted;
		BillingManager.onProductPurchaseSucceeded -= onPurchaseSucceeded;
		BillingManager.onProductPurchaseCancelled -= onPurchaseCancelled;
		BillingManager.onProductPurchaseFailed -= onPurchaseFailed;
		BillingManager.onProductPurchaseRefunded -= onPurchaseRefunded;
		EventManager.OnWeaponResearched -= onWeaponResearched;
		LabController.OnreviewRequest -= onReviewRequest;
	}

    public void OnLevelWasLoaded(int level)
    {
        // Each level has its own event manager, so its game over is subscribed to afresh.
        EventManager.scopedInstance().OnGameOver += onGameOver;
        // Lower-casing makes the match ignore case, so a level named Tutorial also logs a start
        // event.
        if( Application.loadedLevelName.ToLower() == "tutorial" ){
			google.logEvent(Application.loadedLevelName, EventCategory.gameplay.ToString(), "started");
        }

		google.logPageView ();
    }

	/// <summary>
	/// Shorter overload for callers using IAnalytics; the longer one adds a label and an integer
	/// value.
	/// </summary>
	public void logEventFromCurrentLevel(EventCategory category, string action)
	{
		google.logEvent (Application.loadedLevelName, category.ToString(), action );
	}

	public void logEventFromCurrentLevel(EventCategory category, string action, string label, int value)
	{
		google.logEvent (Application.loadedLevelName, category.ToString(), action, label, value);
	}

	private void onReviewRequest(bool requestAccepted)
	{
		google.logEvent (Application.loadedLevelName, EventCategory.strategy.ToString(), requestAccepted ? "reviewAccepted" : "reviewRejected");
	}

	private void onWeaponResearched(string item)
	{
		google.logEvent (Application.loadedLevelName, EventCategory.research.ToString(), "research_researched", item);
	}

	/// <summary>
	/// Each purchase handler logs under the financial category, with the product id as label and a
	/// value of 0.
	/// </summary>
	private void onPurchaseAttempted(string product)
	{
		google.logEvent (Application.loadedLevelName, EventCategory.financial.ToString(), "purchase_attempted", product, 0);
	}

	private void onPurchaseSucceeded(string product)
	{
		google.logEvent (Application.loadedLevelName, EventCategory.financial.ToString(), "purchase_succeeded", product, 0);
	}

	private void onPurchaseCancelled(string product)
	{
		google.logEvent (Application.loadedLevelName, EventCategory.financial.ToString(), "purchase_cancelled", product, 0);
	}

	private void onPurchaseFailed(string product)
	{
		google.logEvent (Application.loadedLevelName, EventCategory.financial.ToString(), "purchase_failed", product, 0);
	}

	private void onPurchaseRefunded(string product)
	{
		google.logEvent (Application.loadedLevelName, EventCategory.financial.ToString(), "purchase_refunded", product, 0);
	}

	private void onEvent(ControlInput e)
	{
		// Only the quit choice is logged; every other control input is ignored.
		if (e == ControlInput.OPTED_TO_QUIT) {
            String weaponString = LevelProgressionTracker.getCurrentTarget().ToString();
            // The first argument becomes the level and weapon joined by a dot. The value is time
            // since level load cut to whole seconds, so 83.9 s logs 83.
            google.logEvent (String.Format ("{0}.{1}", Application.loadedLevelName, weaponString), EventCategory.gameplay.ToString (), "player_quit", weaponString, (int)Time.timeSinceLevelLoad);
		}
	}

    /// <summary>
    /// Same shape as the quit event, with player_won or player_lost chosen by the flag.
    /// </summary>
    private void onGameOver(bool victorious)
    {
        String weaponString = LevelProgressionTracker.getCurrentTarget().ToString();
        google.logEvent(String.Format("{0}.{1}",Application.loadedLevelName, weaponString), EventCategory.gameplay.ToString(), victorious ? "player_won" : "player_lost", weaponString, (int)Time.timeSinceLevelLoad);
    }
}
