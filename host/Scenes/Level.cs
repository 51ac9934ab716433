using System;
using System.Linq;
using Game;
using UnityEngine;

/// <summary>
/// The playable levels and the prefabs they load. A level is built from parts other levels reuse:
/// Arena() (camera, ground, controls, recorders, landing pod), Hud() (controls, pause menu, shop)
/// and Rounds() (round-end panel, game-over menu); Level() adds the spawners, a shop trigger and the
/// orchestrator of a campaign level. The soldier, zombies and orchestrator themselves are made by
/// the game's container when the scene starts.
/// </summary>
static partial class Scenes
{
	static void RegisterLevels()
	{
		Engine.RegisterScene("level1", () => Level());
		Engine.RegisterScene("tutorial", () => Level().filterShopForTutorial = true);
		Engine.RegisterPrefab("sprites/SOLDIER", () => SpriteObject("SOLDIER", null, Anim("Stand", 1, 1, 0), Anim("Run", 24, 30, -1),
			Anim("DrawPistol", 6, 20, 0), Anim("Aim", 1, 1, 0), Anim("FirePistol", 4, 30, 0), Anim("Repair", 8, 20, -1),
			Anim("DrawRifle", 6, 20, 0), Anim("FireRifle", 4, 30, 0), Anim("Drop", 6, 20, 0), Anim("DrawLauncher", 6, 20, 0)).gameObject);
		Engine.RegisterPrefab("sprites/ZOMBIE", () => SpriteObject("ZOMBIE", null, Anim("Walk", 16, 15, -1), Anim("Attack", 20, 40, -1), Anim("Die", 10, 15, 0)).gameObject);
		Engine.RegisterPrefab("prefab/cloneDeath", () => new GameObject("cloneDeath"));
		foreach (string gib in new[] { "Arm", "Head", "Leg" })
			Engine.RegisterPrefab("Gibs/" + gib, () => Make<Rigidbody>(gib).gameObject);
		Engine.RegisterPrefab("hud/ListItem", ListItem);
		// The effects a level plays need the manager's emitters.
		Engine.RegisterPrefab("prefab/DecalManager", () => DecalManagerPrefab().gameObject);
		RegisterLevelItems();
	}

	static DecalManager DecalManagerPrefab()
	{
		var decals = Make<DecalManager>("DecalManager");
		decals.gameObject.AddComponent<AudioSource>();
		decals.bloodBurstSystem = Make<ParticleEmitter>("BloodBurst", decals.gameObject);
		decals.legacyButWorks = Make<ParticleEmitter>("BloodTrail", decals.gameObject);
		decals.legacyExploder = Make<ParticleEmitter>("Explosion", decals.gameObject);
		decals.legacyShockwave = Make<ParticleEmitter>("Shockwave", decals.gameObject);
		decals.legacyDebris = Make<ParticleEmitter>("Debris", decals.gameObject);
		return decals;
	}

	/// <summary>A campaign level: the arena, four spawners, a shop trigger, its items, the rounds and the HUD, which it returns.</summary>
	internal static HUDController Level()
	{
		GameObject tinter = Arena();
		foreach (var corner in new[] { new Vector3(-15, 0, -15), new Vector3(15, 0, -15), new Vector3(-15, 0, 15), new Vector3(15, 0, 15) })
		{
			var spawner = Make<Spawner>("Spawner");
			spawner.transform.position = corner;
			spawner.GetComponent<BoxCollider>().size = new Vector3(6, 1, 6);
		}
		var shop = Box("ShopTrigger", new Vector3(5, 1, 1), new Vector3(3, 3, 3));
		shop.isTrigger = true;
		shop.gameObject.layer = LayerMask.NameToLayer("ShopTrigger");
		LevelItems();
		Make<OrchestratorSelector>("Orchestrator");
		HUDController hud = Hud(tinter);
		Rounds();
		return hud;
	}

	/// <summary>
	/// What every level has: the following camera, the ground, the keyboard and mouse controls, the
	/// progress and statistics recorders, and the pod the soldier lands in at the origin. Returns the
	/// screen tinter the landing plays.
	/// </summary>
	internal static GameObject Arena()
	{
		var camera = Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 30, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.gameObject.AddComponent<XZFollow>();
		var shaker = camera.gameObject.AddComponent<ShakerBehaviour>();
		shaker.amplitude = 0.3f;
		shaker.enabled = false;

		// Its top lies below the walkers' feet, so that a sight line to one clears it.
		Box("Ground", new Vector3(0, -0.6f, 0), new Vector3(60, 1, 60)).gameObject.layer = LayerMask.NameToLayer("Scenery");
		Make<PCController>("PCController").enabled = true;
		Make<LevelProgressionTracker>("LevelProgress").gameObject.AddComponent<StatisticsRecorder>();

		var pod = Make<PodLandingBehaviour>("Pod");
		pod.gameObject.AddComponent<AudioSource>();
		var podModel = Make<Animation>("DropPod", pod.gameObject);
		podModel.playAutomatically = false;
		podModel.AddClip(new AnimationClip { length = 2 }, "Take 001");
		// Far enough behind the landing point that the landing blast misses the soldier.
		podModel.transform.localPosition = new Vector3(0, 0, -14);
		var tinter = Make<Animation>("Tinter");
		tinter.playAutomatically = false;
		tinter.AddClip(new AnimationClip { length = 1 }, "startGameTintUp");
		tinter.AddClip(new AnimationClip { length = 0.5f }, "cameraPodLandFlash");
		SpriteObject("DamageTint", null).gameObject.AddComponent<DamageTintManager>();
		return tinter.gameObject;
	}

	/// <summary>The HUD: its controls (pause, mute, item, joystick), the pause menu and the shop.</summary>
	internal static HUDController Hud(GameObject tinter)
	{
		var hudCamera = Make<Camera>("HUD Camera");
		hudCamera.orthographic = true;
		hudCamera.transform.position = new Vector3(1000, 0, 0);
		hudCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		var hud = Make<HUDController>("HUD");
		hud.gameObject.AddComponent<AudioSource>();
		hud.tinter = tinter;
		hud.root = new GameObject("Controls");
		hud.root.transform.parent = hud.transform;
		hud.contextSprite = SpriteObject("Context", hud.root, Anim("Holster", 1, 1, 0), Anim("Repair", 1, 1, 0), Anim("Shop", 1, 1, 0), Anim("Collect", 1, 1, 0));
		hud.contextSensitive = hud.contextSprite.gameObject;
		hud.fire = new GameObject("Fire");
		hud.fire.transform.parent = hud.root.transform;
		hud.item = new GameObject("Item");
		hud.item.transform.parent = hud.root.transform;
		hud.itemImage = SpriteObject("ItemImage", hud.item,
			Enum.GetNames(typeof(Weapon)).Concat(Enum.GetNames(typeof(DroppableItem))).Select(n => Anim(n, 1, 1, 0)).ToArray());
		hud.itemAmmo = Make<SpriteText>("Ammo", hud.item);
		hud.hudArrowPanel = Make<UIPanel>("Arrows", hud.root);
		hud.muteSprite = SpriteObject("Mute", hud.root, Anim("on", 1, 1, 0), Anim("off", 1, 1, 0));
		Button("Pause", hud.root, ControlInput.PAUSE_GAME);
		var joystick = SpriteObject("Joystick", hud.root).gameObject.AddComponent<Joystick>();
		joystick.renderCam = hudCamera;
		joystick.nipple = SpriteObject("Nipple", joystick.gameObject).gameObject;

		var pause = Make<UIPanelSynchroniser>("PauseMenu");
		var pausePanel = Panel("PausePanel", pause.gameObject);
		pause.toBringIn = new[] { pausePanel };
		pause.toDismiss = new UIPanel[0];
		hud.pausePanel = pause;
		hud.pauseText = Make<SpriteText>("Title", pausePanel.gameObject);
		Button("Resume", pausePanel.gameObject, ControlInput.RESUME_GAME);
		Button("Exit", pausePanel.gameObject, ControlInput.EXIT_GAME);
		Button("Restart", pausePanel.gameObject, ControlInput.RESTART_LEVEL);
		Button("Quit", pausePanel.gameObject, ControlInput.OPTED_TO_QUIT);

		var selector = Make<InventorySelector>("Shop");
		var shopSync = selector.gameObject.AddComponent<UIPanelSynchroniser>();
		var shopPanel = Panel("ShopPanel", selector.gameObject);
		shopSync.toBringIn = new[] { shopPanel };
		shopSync.toDismiss = new UIPanel[0];
		Button("Done", shopPanel.gameObject, ControlInput.LAB_DISMISSED);
		selector.gunsButtonPanel = Panel("GunsTab", selector.gameObject);
		selector.toolsButtonPanel = Panel("ToolsTab", selector.gameObject);
		selector.weaponPanel = Panel("Weapons", selector.gameObject);
		selector.weaponList = selector.weaponPanel.gameObject.AddComponent<UIScrollList>();
		selector.equipmentPanel = Panel("Equipment", selector.gameObject);
		selector.equipmentList = selector.equipmentPanel.gameObject.AddComponent<UIScrollList>();
		selector.gunTabBG = Make<SpriteTextAnimator>("GunsTabBG", selector.gunsButtonPanel.gameObject);
		selector.toolsTabBG = Make<SpriteTextAnimator>("ToolsTabBG", selector.toolsButtonPanel.gameObject);
		selector.tabOnColour = Color.red;
		selector.listItemTemplate = (GameObject)Resources.Load("hud/ListItem");
		hud.selector = selector;
		return hud;
	}

	/// <summary>The campaign's rounds: the round-end panel and the game-over menu.</summary>
	internal static void Rounds()
	{
		var roundEnd = Make<RoundEndProgressController>("RoundEnd");
		roundEnd.gameObject.AddComponent<UIPanel>().deactivateAllOnDismiss = true;
		roundEnd.gameObject.AddComponent<AudioSource>();
		roundEnd.medal = SpriteObject("Medal", roundEnd.gameObject, Anim("bronze", 1, 1, 0), Anim("silver", 1, 1, 0), Anim("gold", 1, 1, 0));
		roundEnd.progressBar = Make<NotchedProgressBar>("Progress", roundEnd.gameObject);
		roundEnd.progressBar.progressBar = roundEnd.progressBar.gameObject.AddComponent<UIProgressBar>();

		var gameOver = GameOver();
		Button("Exit", gameOver.bg.transform.parent.gameObject, ControlInput.EXIT_GAME);
		Button("Restart", gameOver.bg.transform.parent.gameObject, ControlInput.RESTART_LEVEL);
	}

	/// <summary>The game-over menu: its panel comes in with the win or lose look when the level ends.</summary>
	internal static GameOverGauntletController GameOver()
	{
		var gameOver = Make<GameOverGauntletController>("GameOver");
		gameOver.gameObject.AddComponent<AudioSource>();
		var menu = Make<UIPanelSynchroniser>("GameOverMenu", gameOver.gameObject);
		var panel = Panel("GameOverPanel", menu.gameObject);
		panel.gameObject.SetActive(false);
		menu.toBringIn = new[] { panel };
		menu.toDismiss = new UIPanel[0];
		gameOver.bg = SpriteObject("Result", panel.gameObject, Anim("win", 1, 1, 0), Anim("lose", 1, 1, 0));
		return gameOver;
	}

	static GameObject ListItem()
	{
		var item = Make<ListItemController>("ListItem");
		item.background = SpriteObject("Background", item.gameObject, Anim("Affordable", 1, 1, 0));
		item.icon = SpriteObject("Icon", item.gameObject);
		item.padlock = SpriteObject("Padlock", item.gameObject);
		item.tinter = SpriteObject("Tint", item.gameObject);
		item.title = Make<SpriteText>("Title", item.gameObject);
		item.price = Make<SpriteText>("Price", item.gameObject);
		item.ammoGauge = Make<UIProgressBar>("Gauge", item.gameObject);
		return item.gameObject;
	}

	static UIPanel Panel(string name, GameObject parent)
	{
		var panel = Make<UIPanel>(name, parent);
		panel.deactivateAllOnDismiss = true;
		return panel;
	}

	static void Button(string name, GameObject parent, ControlInput input)
	{
		Make<ControlInputButton>(name, parent).input = input;
	}

	internal static PackedSprite SpriteObject(string name, GameObject parent, params UVAnimation[] animations)
	{
		var sprite = Make<PackedSprite>(name, parent);
		sprite.animations = animations;
		return sprite;
	}

	/// <summary>An animation of the given frames and rate; loops -1 plays for ever, 0 once.</summary>
	internal static UVAnimation Anim(string name, int frames, float framerate, int loops)
	{
		return new UVAnimation { name = name, frameCount = frames, framerate = framerate, loopCycles = loops };
	}
}
