using Game;
using UnityEngine;

/// <summary>The resource prefab/LevelMetadataManager: one LevelMetadata per level, named after its scene.</summary>
static partial class Scenes
{
	static GameObject LevelMetadataPrefab()
	{
		var manager = Make<LevelMetadataManager>("LevelMetadataManager");
		Metadata(manager, "tutorial", "Boot camp", 250, 250, 250, new[] { InventoryItem.DEAGLE }, new InventoryItem[0], new InventoryItem[0]);
		Metadata(manager, "level1", "Outbreak", 500, 1000, 2000, new[] { InventoryItem.MP5, InventoryItem.CLAYMORE },
			new[] { InventoryItem.SHOTGUN, InventoryItem.MACHINE_GUN_TURRET }, new[] { InventoryItem.ASSAULT_RIFLE });
		Metadata(manager, "endless1", "Last stand", 750, 750, 750, new[] { InventoryItem.UMP }, new InventoryItem[0], new InventoryItem[0]);
		Metadata(manager, "gauntlet1", "The gauntlet", 1000, 1000, 1000, new[] { InventoryItem.EXPLOSIVE_MINE }, new InventoryItem[0], new InventoryItem[0]);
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
