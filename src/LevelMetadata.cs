/*
 * Per-level reward data set in the editor: the zombucks and unlocked inventory items for bronze,
 * silver and gold results, plus a display title. Two lookups map a LevelProgress to the matching
 * field.
 */
using UnityEngine;
using Game;
public class LevelMetadata : MonoBehaviour
{
    public InventoryItem[] unlocksForBronze;
    public InventoryItem[] unlocksForSilver;
    public InventoryItem[] unlocksForGold;

    public int zombucksForBronze;
    public int zombucksForSilver;
    public int zombucksForGold;

    public string displayTitle;

    public int getZombucksForDifficulty(LevelProgress progress)
    {
        switch (progress)
        {
            case LevelProgress.BRONZE: return this.zombucksForBronze;
            case LevelProgress.SILVER: return this.zombucksForSilver;
            case LevelProgress.GOLD: return this.zombucksForGold;
            default:
                // Any other value throws, ABANDON included, because this lookup does not remap
                // ABANDON the way getItemsForDifficulty does.
                throw new System.Exception("Invalid level");
        }
    }

    public InventoryItem[] getItemsForDifficulty(LevelProgress progress)
    {
        // Abandoning a level yields the bronze unlock list rather than an exception.
        if (progress == LevelProgress.ABANDON)
        {
            progress = LevelProgress.BRONZE;
        }

        switch (progress)
        {
            case LevelProgress.BRONZE: return this.unlocksForBronze;
            case LevelProgress.SILVER: return this.unlocksForSilver;
            case LevelProgress.GOLD: return this.unlocksForGold;
            default:
                throw new System.Exception("Invalid level");
        }
    }

}
