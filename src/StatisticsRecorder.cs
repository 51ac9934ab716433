/*
 * Counts kills and money earned during a session and adds them to lifetime totals in user prefs
 * when the game ends. After each game over it unlocks kill achievements from the stored lifetime
 * kills. The 25,000-dollar achievement is checked on every balance rise.
 */
using UnityEngine;
using Game;

internal class StatisticsRecorder : MonoBehaviour
{
	private IUserPrefs prefs;

	/// <summary>
	/// Each statistic is stored under this prefix, a dot and the enum name, e.g.
	/// com.solsavan.stats.lifetime.LIFETIME_KILLS.
	/// </summary>
	private static readonly string statKey = "com.solsavan.stats.lifetime";

	private int dollarsEarned;
	/// <summary>
	/// Keeps the 25,000-dollar unlock to one call per session.
	/// </summary>
	private bool achieved25K = false;
	private int zombucksEarned;
	private int kills;

	public enum Statistic
	{

		LIFETIME_KILLS,
		LIFETIME_DEATHS,
		LIFETIME_ZOMBUCKS_EARNINGS,
		LIFETIME_DOLLAR_EARNINGS,
	}

	public void Start()
	{
		prefs = new UnityUserPrefs();
		EventManager.scopedInstance().OnZombieKilled += onZombieKilled;
		// Zombucks and dollar events are static, while kill and game-over events live on the
		// scoped instance.
		EventManager.OnZombucksChanged += onZombucksChanged;
		EventManager.scopedInstance().OnGameOver += onGameOver;
		EventManager.OnDollarsChanged += onDollarsChanged;
	}

	/// <summary>
	/// Unsubscribes from both the static and the scoped events.
	/// </summary>
	public void OnDestroy()
	{
		EventManager.scopedInstance().OnZombieKilled -= onZombieKilled;
		EventManager.OnZombucksChanged -= onZombucksChanged;
		EventManager.scopedInstance().OnGameOver -= onGameOver;
		EventManager.OnDollarsChanged -= onDollarsChanged;
	}

	private void onDollarsChanged(int oldBalance, int newBalance)
	{
		// Only increases count toward earnings. For example, 100 to 250 adds 150, while spending
		// is ignored.
		if (oldBalance < newBalance)
		{
			dollarsEarned += newBalance - oldBalance;
			if (!achieved25K && newBalance >= 25000)
			{
				AchievementManager.unlockAchievement(Achievement.HELD_25000_DOLLARS);
				achieved25K = true;
			}
		}
	}

	private void onZombucksChanged(int oldBalance, int newBalance)
	{
		if (oldBalance < newBalance)
		{
			zombucksEarned += newBalance - oldBalance;
		}
	}

	private void onGameOver(bool victorious)
	{
		// A death is recorded only for a lost game; the session totals are added either way.
		if (!victorious)
		{
			increaseStat(Statistic.LIFETIME_DEATHS, 1);
		}
		increaseStat(Statistic.LIFETIME_KILLS, kills);
		increaseStat(Statistic.LIFETIME_ZOMBUCKS_EARNINGS, zombucksEarned);
		increaseStat(Statistic.LIFETIME_DOLLAR_EARNINGS, dollarsEarned);
		processAchievements();
	}

	/// <summary>
	/// Each threshold is checked only after the smaller ones pass. For example, 300 lifetime kills
	/// unlocks 1, 100 and 250, and the same unlocks are requested again after every later game
	/// over.
	/// </summary>
	private void processAchievements()
	{
		int kills = getIntStat(Statistic.LIFETIME_KILLS);
		if (kills >= 1)
		{
			achieved(Achievement.KILLS_1);
			if (kills >= 100)
			{
				achieved(Achievement.KILLS_100);
				if (kills >= 250)
				{
					achieved(Achievement.KILLS_250);
					if (kills >= 500)
					{
						achieved(Achievement.KILLS_500);
						if (kills >= 1000)
						{
							achieved(Achievement.KILLS_1000);
							if (kills >= 10000)
							{
								achieved(Achievement.KILLS_10000);
							}
						}
					}
				}
			}
		}
	}

	private void achieved(Achievement achievement)
	{
		AchievementManager.unlockAchievement(achievement);
	}

	/// <summary>
	/// A read-modify-write with 0 as the default: a stored 40 plus 12 becomes 52.
	/// </summary>
	private void increaseStat(Statistic stat, int amount)
	{
		prefs.SetInt(getKey(stat), getIntStat(stat) + amount);
	}

	private int getIntStat(Statistic stat)
	{
		return prefs.GetInt(getKey(stat), 0);
	}

	private string getKey(Statistic stat)
	{
		return getKey(stat.ToString());
	}

	private string getKey(string fragment)
	{
		return string.Format("{0}.{1}", statKey, fragment);
	}

	private void onZombieKilled()
	{
		kills++;
	}
}
