using UnityEngine;
using Game;
using System;

/// <summary>
/// Records per-level best medal on a win and hands out zombucks, weapon research and the gold
/// achievement for it.
/// </summary>
public class LevelProgressionTracker : MonoBehaviour {

  private static UnityUserPrefs s_prefs = null;

  private LevelMetadataManager mgr;
  private ZombucksAccount account;

  public void Start()
  {
    EventManager.scopedInstance().OnGameOver += this.onGameOver;
    mgr = UnityUtil.loadResourceInstanceOfType<LevelMetadataManager>();
    account = ZombucksAccount.unityInstance();
  }

  public void OnDestroy()
  {
    EventManager.scopedInstance().OnGameOver -= this.onGameOver;
  }

  private void onGameOver(bool victorious)
  {
    // Rewards are paid only when the target beats the stored progress, so replaying an already
    // reached difficulty pays nothing.
    if (victorious &&
        getProgress(Application.loadedLevelName) < getCurrentTarget())
    {
      //
      // Update their progress
      //
      getPrefs().SetInt(getKey(Application.loadedLevelName), (int)getCurrentTarget());

      //
      // Determine the Zombucks they get out of it
      //
      LevelMetadata meta = mgr.lookupLevel(Application.loadedLevelName);
      int zombucks = meta.getZombucksForDifficulty(getCurrentTarget());

      //
      // Give them Zombucks for winning!
      //
      account.Credit(zombucks);

      //
      // And unlock any weapons they get for winning on the difficulty
      // level
      //
      ResearchLab lab = ResearchLab.unityInstance();

      foreach (InventoryItem item in meta.getItemsForDifficulty(getCurrentTarget()))
      {
        lab.getWeaponResearch(item).AvailableToResearch = true;
      }

      //
      // If they've won gold, unlock an achievement
      //
      if (getCurrentTarget() == LevelProgress.GOLD)
      {
        AchievementManager.unlockAchievement(Achievement.FULLY_COMPLETED_LEVEL);
      }
    }
  }

  public static LevelProgress getProgress(string levelName)
  {
    // Levels never won read back as NONE.
    return (LevelProgress)getPrefs().GetInt(getKey(levelName), (int)LevelProgress.NONE);
  }

  public static LevelProgress getCurrentTarget()
  {
    // This level always targets BRONZE whatever difficulty was chosen.
    if (Application.loadedLevelName == "endless1")
    {
      return LevelProgress.BRONZE;
    }

    // Enum.Parse throws if the stored difficulty string is not a LevelProgress name.
    LevelProgress target =
      (LevelProgress)Enum.Parse(
          typeof(LevelProgress),
          getPrefs().GetString(LoadingController.difficultyKey, LevelProgress.BRONZE.ToString()));

    // NONE is not a playable target, so it is promoted to BRONZE.
    if (target == LevelProgress.NONE)
    {
      return LevelProgress.BRONZE;
    }

    return target;
  }

  private static UnityUserPrefs getPrefs()
  {
    if (s_prefs == null)
    {
      s_prefs = new UnityUserPrefs();
    }
    return s_prefs;
  }

  private static string getKey(string name)
  {
    // The key is one per scene name, so renaming a scene loses its stored progress.
    return String.Format("com.fenmerexgames.levelprogress.{0}", name);
  }
}
