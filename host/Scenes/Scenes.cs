using UnityEngine;

/// <summary>The scenes and prefabs the game loads, each building the objects and field values that the code reads.</summary>
static partial class Scenes
{
	public static void RegisterAll()
	{
		Engine.RegisterScene("boot", () => Make<BootStrapper>("BootStrapper"));
		Engine.RegisterScene("loader", Loader);
		Engine.RegisterScene("intro", () => { });
		Engine.RegisterScene("map", () => { });
		Engine.RegisterPrefab("prefab/GoogleAnalytics", () => { var g = new GameObject("GoogleAnalytics"); g.AddComponent<Google>(); g.AddComponent<AnalyticsCollector>(); return g; });
		Engine.RegisterPrefab("prefab/DecalManager", () => Make<DecalManager>("DecalManager").gameObject);
		RegisterLevels();
	}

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
