/*
 * Passes the requested level through user prefs to a dedicated "loader" scene. In that scene,
 * Start picks a loading image and then loads the stored level asynchronously. The loadLevel
 * overloads store the next level, and optionally the difficulty, before switching scenes. The
 * schedule methods set one-shot flags that pickImage reads and then clears. On the very first run
 * of the loader, the image object is deactivated.
 */
using UnityEngine;
using Game;

public class LoadingController : MonoBehaviour
{
    public GameObject image;
    /// <summary>
    /// Upper bound passed to randomInInclusiveRange when picking a "final/N" texture name.
    /// </summary>
    int numImages = 9;

    private static readonly string firstLoadingBoot = "com.solsavan.loadingcontroller.firstboot";
    private static readonly string nextLevelKey = "com.solsavan.nextlevel";
    public static readonly string difficultyKey = "com.solsavan.difficulty";
    private static readonly string showDifficultyTip = "com.solsavan.loading.showdifficulty";
    private static readonly string showLevelStructureTip = "com.solsavan.loading.showlevelstructure";

    public static void loadLevel(string level, LevelProgress difficulty)
    {
        // Stored as the enum's name before the scene switch, so it is available when the next
        // scene reads it.
        new UnityUserPrefs().SetString(LoadingController.difficultyKey, difficulty.ToString());
        loadLevel(level);
    }

    public static void loadLevel(string level)
    {
        new UnityUserPrefs().SetString(LoadingController.nextLevelKey, level);
        Application.LoadLevel("loader");
    }
  
    public static void scheduleLevelStructureTip()
    {
        new UnityUserPrefs().SetBool(LoadingController.showLevelStructureTip, true);
    }

    public static void scheduleDifficultyTip()
    {
        new UnityUserPrefs().SetBool(LoadingController.showDifficultyTip, true);
    }

    void Start()
    {
        var userPrefs = new UnityUserPrefs();

        // The default of true makes a missing key count as the first boot. Setting the key to
        // false means only that run hides the image.
        if (userPrefs.GetBool(LoadingController.firstLoadingBoot, true))
        {
            userPrefs.SetBool(LoadingController.firstLoadingBoot, false);
            this.image.gameObject.SetActiveRecursively(false);
        }

        // Still runs on the first boot, so the texture is assigned to the deactivated image object
        // as well.
        this.pickImage();

        Resources.UnloadUnusedAssets();

        // Falls back to the "map" scene when no next level has been stored.
        Application.LoadLevelAsync(new UnityUserPrefs().GetString(LoadingController.nextLevelKey, "map"));
    }

    private void pickImage()
    {

        var prefs = new UnityUserPrefs();
        string resourceName = string.Empty;

        // The difficulty-tip flag is checked first, so when both flags are set only its image is
        // shown, yet both flags are cleared below.
        if (prefs.GetBool(LoadingController.showDifficultyTip, false))
        {
            resourceName = "Hints/hintsUpgrades";
            this.GetComponent<PackedSprite>().Hide(true);
        }
        else if (prefs.GetBool(LoadingController.showLevelStructureTip, false))
        {
            resourceName = "Hints/hintsDifficulty";
            this.GetComponent<PackedSprite>().Hide(true);
        }
        else
        {
            resourceName = string.Format("final/{0}", Game.MyMath.randomInInclusiveRange(1, numImages));
        }

        // Both flags are cleared on every load, so each schedule call affects at most one loading
        // screen.
        prefs.SetBool(LoadingController.showDifficultyTip, false);
        prefs.SetBool(LoadingController.showLevelStructureTip, false);

        this.image.renderer.material.mainTexture = Resources.Load(resourceName, typeof(Texture2D)) as Texture2D;
    }
}
