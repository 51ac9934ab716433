using Game;
using UnityEngine;

/// <summary>The resource prefab/LevelMetadataManager: one LevelMetadata per level, named after its scene.</summary>
static partial class Scenes
{
	static GameObject LevelMetadataPrefab()
	{
		var manager = Make<LevelMetadataManager>("LevelMetadataManager");
		Metadata(manager, "tutorial", "Boot Camp", 50, 50, 50, new[] { InventoryItem.MP5 }, new InventoryItem[0], new InventoryItem[0]);
		Metadata(manager, "level1", "Farmhouse", 100, 200, 400, new[] { InventoryItem.SHOTGUN },
			new[] { InventoryItem.CLAYMORE, InventoryItem.MAGNUM }, new[] { InventoryItem.ASSAULT_RIFLE });
		Metadata(manager, "endless1", "Survival", 0, 0, 0, new InventoryItem[0], new InventoryItem[0], new InventoryItem[0]);
		Metadata(manager, "gauntlet1", "Decontamination", 150, 150, 150, new InventoryItem[0], new InventoryItem[0], new InventoryItem[0]);
		return manager.gameObject;
	}

	static void Metadata(LevelMetadataManager manager, string level, string title, int bronze, int silver, int gold,
		InventoryItem[] bronzeUnlocks, InventoryItem[] silverUnlocks, InventoryItem[] goldUnlocks)
	{
		var meta = Make<LevelMetadata>(level, manager.gameObject);
		meta.displayTitle = title;
		meta.zombucksForBronze = bronze; meta.zombucksForSilver = silver; meta.zombucksForGold = gold;
		meta.unlocksForBronze = bronzeUnlocks; meta.unlocksForSilver = silverUnlocks; meta.unlocksForGold = goldUnlocks;
	}
}
