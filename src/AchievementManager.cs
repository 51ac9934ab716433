/*
 * Keeps two kinds of progress in user prefs: the best survival time, stored as whole seconds, and
 * one boolean flag per achievement under a key that getKey builds from the enum name.
 * unlockAchievement sets a flag and raises onAchievementUnlocked only on the first unlock, and
 * hasAchievement reads the same flag. The static constructor fills a fixed table of title,
 * description and id for each achievement, and getDetails reads from it.
 */
using System;
using System.Collections.Generic;
using Game;

public class AchievementManager
{
	public class AchievementDetails
	{
		public string title;
		public string description;
		public long id;

		public AchievementDetails(string title, string description, long id)
		{
			this.title = title;
			this.description = description;
			this.id = id;
		}
	}

	private static string survivalTimeKey = "com.solsavan.corpus.survival.bestTime";
	private static string gameCenterSurvivalLeaderboardId = "corpus.survivaltime";

	private static IUserPrefs prefs = new UnityUserPrefs();

	public static event Action<Achievement> onAchievementUnlocked;

	public static TimeSpan getBestSurvivalTime()
	{
		return new TimeSpan (0, 0, new UnityUserPrefs ().GetInt (survivalTimeKey, 0));
	}

	/// <summary>
	/// Compares full seconds but stores the truncated int, so 95.7 s against a stored 95 s passes
	/// and writes 95 again; a first run compares against the default of 0.
	/// </summary>
	public static void registerNewSurvivalTime(TimeSpan newTime)
	{
		TimeSpan currentBest = getBestSurvivalTime ();
		if (newTime.TotalSeconds > currentBest.TotalSeconds) {
			new UnityUserPrefs ().SetInt (survivalTimeKey, (int)newTime.TotalSeconds);
		}
	}

	private static readonly string achievementKey = "com.solsavan.stats.achievements";

	public static void unlockAchievement(Achievement achievement)
	{
		// A repeat unlock of the same achievement finds the flag already set and raises no event.
		bool unlocked = prefs.GetBool(getKey(achievement.ToString()), false);
		if (unlocked == false) {
			prefs.SetBool (getKey (achievement.ToString ()), true);

			if (onAchievementUnlocked != null) {
				onAchievementUnlocked (achievement);
			}
		}
	}

	private static Dictionary<Achievement, AchievementDetails> details = new Dictionary<Achievement, AchievementDetails> ();
	static AchievementManager()
	{
		details.Add (Achievement.KILLS_1, new AchievementDetails (
				"Newborn", 
				"Killed a zombie",
				1641442L));

		details.Add (Achievement.KILLS_100, new AchievementDetails (
				"Novice", 
				"Killed 100 zombies",
				1641452L));

		details.Add (Achievement.KILLS_250, new AchievementDetails (
				"Beginner", 
				"Killed 250 zombies",
				1641462L));

		details.Add (Achievement.KILLS_500, new AchievementDetails (
				"Rookie", 
				"Killed 500 zombies",
				1641472L));

		details.Add (Achievement.KILLS_1000, new AchievementDetails (
				"Competent", 
				"Killed 1,000 zombies",
				1641482L));

		details.Add (Achievement.KILLS_10000, new AchievementDetails (
				"Hero", 
				"Killed 10,000 zombies",
				1641492L));


		details.Add (Achievement.FULLY_COMPLETED_LEVEL, new AchievementDetails (
				"OCD", 
				"Completed a level on all difficulty levels",
				1641502L));

		details.Add (Achievement.FULLY_UPGRADED_WEAPON, new AchievementDetails (
				"Machinist", 
				"Completely upgraded a weapon",
				1641512L));

		details.Add (Achievement.HELD_25000_DOLLARS, new AchievementDetails (
				"Banker", 
				"Saved 25,000 dollars in game",
				1641522L));
	}

	/// <summary>
	/// Throws KeyNotFoundException for any achievement the static constructor did not add.
	/// </summary>
	public static AchievementDetails getDetails (Achievement achievement)
	{
		return details [achievement];
	}

	public static bool hasAchievement(Achievement achievement)
	{
		return prefs.GetBool(getKey(achievement.ToString()), false);
	}

	/// <summary>
	/// Joins achievementKey and the fragment with a dot, so KILLS_100 maps to achievementKey
	/// followed by ".KILLS_100".
	/// </summary>
	private static string getKey(string fragment)
	{
		return string.Format ("{0}.{1}", achievementKey, fragment);
	}
}
