/*
 * Registers with Engine, by name, the scenes, prefabs and textures the game loads; each builder
 * makes its objects through Make, and the level and challenge scenes come from the other parts of
 * this partial class.
 */
using UnityEngine;

/// <summary>The scenes and prefabs the game loads, each building the objects and field values that the code reads.</summary>
static partial class Scenes
{
	public static void RegisterAll()
	{
		Engine.RegisterScene("boot", () => { Make<BootStrapper>("BootStrapper"); Make<TapjoyCallbackHandler>("Tapjoy"); });
		Engine.RegisterScene("loader", Loader);
		// Each art path gets a bare Texture2D whose name is that path, so a load by the path finds
		// an object named after it.
		foreach (var art in new[] { "Hints/hintsUpgrades", "Hints/hintsDifficulty", "final/1", "final/2", "final/3", "final/4", "final/5", "final/6", "final/7", "final/8", "final/9" })
			Engine.RegisterAsset(art, new Texture2D { name = art });
		Engine.RegisterScene("intro", () => { });
		Engine.RegisterScene("map", Map);
		Engine.RegisterPrefab("prefab/GoogleAnalytics", () => { var g = new GameObject("GoogleAnalytics"); g.AddComponent<Google>(); g.AddComponent<AnalyticsCollector>(); return g; });
		Engine.RegisterPrefab("prefab/LevelMetadataManager", Metadata);
		RegisterLevels();
		RegisterChallenges();
	}

	/// <summary>
	/// Each call makes a new GameObject of that name and adds T; with no parent it stays at the
	/// scene root.
	/// </summary>
	internal static T Make<T>(string name, GameObject parent = null) where T : Component
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		return g.AddComponent<T>();
	}

	static void Loader()
	{
		var loading = Make<LoadingController>("Loading");
		loading.gameObject.AddComponent<PackedSprite>();
		loading.image = new GameObject("Image");
		loading.image.transform.parent = loading.transform;
		loading.image.AddComponent<MeshRenderer>();
	}
}
