/*
 * Builds the map scene's objects, each set up as the next step needs. Map() makes the desk and its
 * camera, then the lab terminal on the desk's monitor, then the campaign markers and the dossier,
 * which shares the desk tint's CameraTintController. CampaignMap chains each marker to the one
 * before it through dependentUpon, and links the first three by lines and by two paths that run
 * one after the other. Metadata() builds the level metadata object that Map() instantiates from
 * resources. Point, Box, Anims, Sprite and Text are the small builders all of this uses.
 */
using System.Linq;
using Game;
using UnityEngine;

/// <summary>
/// The map scene: the desk with its camera, camera points and hit boxes; the lab terminal (MapLab.cs);
/// the campaign map with its level markers, route lines and path; the level dossier. The map lies flat at y = 0 and is seen
/// from above at the campaign map point; the desk point looks down at it from behind.
/// </summary>
static partial class Scenes
{
	static void Map()
	{
		var desk = Desk();
		Zombucks();
		Lab(desk);
		CampaignMap();
		desk.dossier = Dossier(desk.tinterSprite.GetComponent<CameraTintController>());
		// Last, so that `click level1` finds the marker before the metadata object of that name.
		Object.Instantiate(Resources.Load("prefab/LevelMetadataManager"));
	}

	/// <summary>The desk camera and what DeskCameraController reads. The lab terminal (desk.lab) is built by Lab.</summary>
	static DeskCameraController Desk()
	{
		var desk = Make<DeskCameraController>("Desk");
		desk.gameObject.AddComponent<AudioSource>();
		// Pitch 40 tilts the desk view down toward the map from 1.2 behind and 1 above it. The map
		// point sits 0.8 straight above the origin at pitch 90, looking down. The lab point sits
		// 0.4 in front of the monitor box at (0.8, 0.35, 0.2), level with its centre, and looks
		// along +z at it.
		desk.defaultCameraPoint = Point("deskPoint", new Vector3(0, 1, -1.2f), 40, 0);
		desk.campaignMapCameraPoint = Point("mapPoint", new Vector3(0, 0.8f, 0), 90, 0);
		desk.labCameraPoint = Point("labPoint", new Vector3(0.8f, 0.35f, -0.2f), 0, 0);

		var cam = Make<Camera>("Camera");
		cam.tag = "MainCamera";
		var moves = cam.gameObject.AddComponent<Animation>();
		// The clips are empty and have the names the desk camera's moves use.
		foreach (var clip in new[] { "idle", "viewMap", "viewMonitor" }) moves.AddClip(new AnimationClip(), clip);
		desk.hudCamera = Make<Camera>("hudCamera");
		// The HUD camera draws into the same 512 by 512 texture the desk keeps, with a 24-bit
		// depth buffer.
		desk.hudCamera.targetTexture = desk.renderTexture = new RenderTexture(512, 512, 24);
		desk.blackDrawingCamera = Make<Camera>("blackCamera");
		desk.labCamera = new GameObject("labCamera");

		desk.mapHitBox = Box("map", new Vector3(0, 0, 0), new Vector3(1, 0.02f, 0.7f)).gameObject;
		desk.monitorHitBox = Box("monitor", new Vector3(0.8f, 0.35f, 0.2f), new Vector3(0.4f, 0.3f, 0.05f)).gameObject;
		desk.mapSurfaceTransform = Point("mapSurface", Vector3.zero, -90, 0).gameObject;
		// A box from 0.3 to 0.9 high, 0.8 wide and 0.6 deep over the map; the map point's 0.8 lies
		// inside it. The collider is disabled, so it takes no part in physics or raycasts, and its
		// bounds are what it gives.
		desk.mapCameraConstraints = Box("mapLimits", new Vector3(0, 0.6f, 0), new Vector3(0.8f, 0.6f, 0.6f));
		desk.mapCameraConstraints.enabled = false;

		// The HUD and the back camera that renders it ride on the main camera, placed (from the origin) last.
		desk.backCamera = Make<Camera>("backCamera");
		desk.mapHUD = new GameObject("mapHUD");
		var back = Box("back", new Vector3(0.45f, 0.3f, 1), new Vector3(0.1f, 0.1f, 0.01f));
		back.transform.parent = desk.mapHUD.transform;
		// The camera is still at the origin with no rotation here, so the back button's (0.45,
		// 0.3, 1) becomes its offset from the camera, and it follows the camera to the desk point
		// set below.
		desk.backCamera.transform.parent = desk.mapHUD.transform.parent = cam.transform;
		desk.backButton = back.gameObject;
		cam.transform.position = desk.defaultCameraPoint.position;
		cam.transform.rotation = desk.defaultCameraPoint.rotation;

		desk.ambience = Make<AudioSource>("ambience");
		desk.ambience.clip = new AudioClip();
		desk.ambience.Play(); // plays on awake
		var tint = Make<CameraTintController>("Tint");
		foreach (var clip in new[] { "lighten", "darken", "startGame" }) tint.animation.AddClip(new AnimationClip(), clip);
		desk.tinter = tint.animation;
		desk.tinterSprite = tint.GetComponent<PackedSprite>();
		return desk;
	}

	/// <summary>Markers for the registered levels, each shown once the level before it has progress.</summary>
	static void CampaignMap()
	{
		// The tutorial has no level before it, so nothing gates its marker.
		var tutorial = Marker("tutorial", -0.35f, -0.2f, null);
		var level1 = Marker("level1", -0.1f, 0.1f, tutorial);
		var endless1 = Marker("endless1", 0.2f, 0.25f, level1);
		Marker("gauntlet1", 0.35f, -0.15f, endless1);
		Line("line1", tutorial, level1);
		Line("line2", level1, endless1);
		// path2 starts stopped. path1 starts running and lists path2 among the objects it starts.
		// gauntlet1 gets neither a line nor a path.
		var path2 = Path("path2", level1.transform.position, endless1.transform.position, false);
		Path("path1", tutorial.transform.position, level1.transform.position, true, path2.gameObject);
	}

	static MapLevelController Marker(string level, float x, float z, MapLevelController after)
	{
		var marker = Make<MapLevelController>(level);
		// At 0.01 the marker is level with the top of the map's 0.02-thick hit box.
		marker.transform.position = new Vector3(x, 0.01f, z);
		// Pitch 90 lays the sprite flat, facing up at the map camera.
		marker.transform.rotation = Quaternion.Euler(90, 0, 0);
		marker.gameObject.AddComponent<PackedSprite>().animations = Anims("bronze", "silver", "gold", "endless", "gauntlet");
		marker.gameObject.AddComponent<UIPanel>().deactivateAllOnDismiss = true;
		marker.gameObject.AddComponent<Animation>();
		// A 0.03 sphere, so a click on the marker hits it.
		marker.gameObject.AddComponent<SphereCollider>().radius = 0.03f;
		marker.dependentUpon = after;
		return marker;
	}

	static void Line(string name, params MapLevelController[] neighbours)
	{
		var line = Make<MapLineController>(name);
		line.GetComponent<PackedSprite>().animations = Anims("locked", "open");
		line.neighbours = neighbours;
	}

	/// <summary>A route segment drawn by stretching a cube from one point to another.</summary>
	static PathAnimator Path(string name, Vector3 from, Vector3 to, bool started, params GameObject[] next)
	{
		var path = Make<PathAnimator>(name);
		// The cube starts at the route's start point, and the end point marks where it stretches
		// to. For path1 that is about 0.39 away, since its dx is 0.25 and its dz is 0.3.
		path.cube = Point(name + "Cube", from, 0, 0);
		path.end = Point(name + "End", to, 0, 0);
		path.speedInMetresPerSecond = 0.5f;
		path.started = started;
		path.objectsToStart = next;
		return path;
	}

	/// <summary>The dossier panel: difficulty tabs, reward icons and labels, survival time, launch.</summary>
	static LevelDossierController Dossier(CameraTintController tint)
	{
		var dossier = Make<LevelDossierController>("Dossier");
		var panel = dossier.gameObject.AddComponent<UIPanel>();
		panel.deactivateAllOnDismiss = true;
		// The synchroniser brings in the dossier's own panel; it dismisses nothing.
		var sync = dossier.gameObject.AddComponent<UIPanelSynchroniser>();
		sync.toBringIn = new[] { panel };
		sync.toDismiss = new UIPanel[0];
		dossier.gameObject.AddComponent<AudioSource>();
		var root = dossier.gameObject;
		dossier.tabs = new[] { "bronzeTab", "silverTab", "goldTab" }.Select(n => Sprite(n, root, "Enabled", "Disabled")).ToArray();
		dossier.icons = Enumerable.Range(1, 3).Select(i => Sprite("icon" + i, root, "mysteryBox", "zombucks")).ToArray();
		dossier.labels = Enumerable.Range(1, 3).Select(i => Text("label" + i, root)).ToArray();
		dossier.title = Text("title", root);
		dossier.launchText = Text("launch", root, "LAUNCH");
		dossier.titleBG = Sprite("titleBG", root, "campaign", "endless", "gauntlet");
		dossier.dossierBG = Sprite("dossierBG", root, "campaign", "endless", "gauntlet");
		dossier.gameCenterButton = new GameObject("gameCenter");
		dossier.gameCenterButton.transform.parent = root.transform;
		dossier.survivalRoot = new GameObject("survival");
		dossier.survivalRoot.transform.parent = root.transform;
		dossier.survivalTimeMinutes = Text("minutes", dossier.survivalRoot);
		dossier.survivalTimeSeconds = Text("seconds", dossier.survivalRoot);
		dossier.tinter = tint;
		return dossier;
	}

	/// <summary>The resource prefab/LevelMetadataManager: titles, zombucks and unlocks per medal.</summary>
	static GameObject Metadata()
	{
		// Each level gets a LevelMetadata child named after its scene, so it can be found by that
		// name.
		var manager = new GameObject("LevelMetadataManager");
		manager.AddComponent<LevelMetadataManager>();
		Level(manager, "tutorial", "Boot Camp", new[] { 50, 50, 50 }, new[] { InventoryItem.MP5 }, new InventoryItem[0], new InventoryItem[0]);
		// The zombucks array is read by index: 0 for bronze, 1 for silver, 2 for gold. Here level1
		// pays 100, 200 and 400.
		Level(manager, "level1", "Farmhouse", new[] { 100, 200, 400 }, new[] { InventoryItem.SHOTGUN }, new[] { InventoryItem.CLAYMORE, InventoryItem.MAGNUM }, new[] { InventoryItem.ASSAULT_RIFLE });
		// Survival pays no zombucks and unlocks nothing at any medal.
		Level(manager, "endless1", "Survival", new[] { 0, 0, 0 }, new InventoryItem[0], new InventoryItem[0], new InventoryItem[0]);
		Level(manager, "gauntlet1", "Decontamination", new[] { 150, 150, 150 }, new InventoryItem[0], new InventoryItem[0], new InventoryItem[0]);
		return manager;
	}

	static void Level(GameObject manager, string level, string title, int[] zombucks, InventoryItem[] bronze, InventoryItem[] silver, InventoryItem[] gold)
	{
		var meta = Make<LevelMetadata>(level, manager);
		meta.displayTitle = title;
		meta.zombucksForBronze = zombucks[0];
		meta.zombucksForSilver = zombucks[1];
		meta.zombucksForGold = zombucks[2];
		meta.unlocksForBronze = bronze;
		meta.unlocksForSilver = silver;
		meta.unlocksForGold = gold;
	}

	static Transform Point(string name, Vector3 at, float pitch, float yaw)
	{
		var point = new GameObject(name).transform;
		point.position = at;
		// The point has pitch about x and yaw about y, and no roll. The map surface's pitch of -90
		// turns its forward axis straight up.
		point.rotation = Quaternion.Euler(pitch, yaw, 0);
		return point;
	}

	static BoxCollider Box(string name, Vector3 at, Vector3 size)
	{
		// The position is in world space, and size is the collider's full extent. A size of (1,
		// 0.02, 0.7) spans 0.5 either side in x.
		var box = Make<BoxCollider>(name);
		box.transform.position = at;
		box.size = size;
		return box;
	}

	/// <summary>
	/// Each animation gets only its name; frame count, rate and loops keep their defaults.
	/// </summary>
	static UVAnimation[] Anims(params string[] names) => names.Select(n => new UVAnimation { name = n }).ToArray();

	static PackedSprite Sprite(string name, GameObject parent, params string[] anims)
	{
		var sprite = Make<PackedSprite>(name, parent);
		sprite.animations = Anims(anims);
		return sprite;
	}

	/// <summary>
	/// The label's text defaults to the empty string.
	/// </summary>
	static SpriteText Text(string name, GameObject parent, string text = "")
	{
		var label = Make<SpriteText>(name, parent);
		label.Text = text;
		return label;
	}
}
