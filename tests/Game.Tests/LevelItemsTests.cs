using System;
using System.Linq;
using Game;
using Ninject;
using UnityEngine;
using Xunit;
using static TestGame;

public class LevelItemsTests
{
	static Player player;
	static Soldier Soldier => player.soldier;

	/// <summary>A new install with the given items researched plays a level at BRONZE, from after the pod landing.</summary>
	static void Launch(string level, params InventoryItem[] researched)
	{
		Boot(researched);
		Play(level);
	}

	static ResearchLab Boot(params InventoryItem[] researched)
	{
		TestGame.NewInstall("7");
		TestGame.Start("boot");
		foreach (var item in researched) ResearchLab.unityInstance().getWeaponResearch(item).Unlocked = true;
		return ResearchLab.unityInstance();
	}

	static void Play(string level)
	{
		LoadingController.loadLevel(level, LevelProgress.BRONZE);
		Engine.RunSeconds(5);
		player = UnityInjector.get().Get<Player>();
	}

	/// <summary>Runs toward the point with the keys until near it, then stops, facing that way.</summary>
	static void Walk(float x, float z)
	{
		for (int i = 0; i < 300 && Towards(new Vector3(x, 0, z)).magnitude > 1; i++) Engine.Step();
		Towards(Vector3.zero, 0);
		Engine.RunFrames(10);
	}

	/// <summary>Taps the keys toward the point for a frame, which turns the soldier to it.</summary>
	static void Face(Vector3 point)
	{
		Towards(point);
		Engine.Step();
		Towards(point, 0);
		Engine.RunFrames(2);
	}

	static Vector3 Towards(Vector3 point, float keys = 1)
	{
		Vector3 d = point - Soldier.getLocation();
		d.y = 0;
		Input.SetAxis("Horizontal", keys * d.normalized.x);
		Input.SetAxis("Vertical", keys * d.normalized.z);
		return d;
	}

	static ListItemController[] Rows(bool equipment)
	{
		var shop = (InventorySelector)UnityEngine.Object.FindObjectOfType(typeof(InventorySelector));
		return (equipment ? shop.equipmentList : shop.weaponList).GetComponentsInChildren<ListItemController>(true);
	}

	static string Titles(bool equipment) => string.Join(",", Rows(equipment).Select(r => r.title.Text));

	/// <summary>Taps the shop's tab that lists the item, then its row.</summary>
	static void Buy(string item)
	{
		bool equipment = Rows(true).Any(r => r.item == item);
		GameObject.Find("Shop").SendMessage(equipment ? "onToolsButton" : "onGunsButton", null);
		Rows(equipment).First(r => r.item == item).SendMessage("OnSelected", null);
		Engine.Step();
	}

	/// <summary>Walks to the shop trigger, opens the shop with the right button, buys the items and closes it.</summary>
	static void Shop(params string[] items)
	{
		Walk(3, 1);
		Press(1);
		foreach (var item in items) Buy(item);
		Tap("Done");
	}

	/// <summary>Picks the next item with the right arrow key; returns the item the HUD then shows.</summary>
	static string Next()
	{
		Input.SetKey(KeyCode.RightArrow, true);
		Engine.Step();
		Input.SetKey(KeyCode.RightArrow, false);
		Engine.Step();
		return Anim("ItemImage");
	}

	/// <summary>Aims the mouse at the target and clicks every other frame until the condition holds, for at most the given seconds.</summary>
	static bool ShootUntil(Transform target, Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 30 && !condition(); i++)
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(target.position);
			Input.SetMouseButton(0, i % 2 == 0);
			Engine.Step();
		}
		Input.SetMouseButton(0, false);
		return condition();
	}

	static int Stock(ConsumableType type) => Soldier.getInventory().Consumables.GetConsumable(type).GetStock();

	static float Distance(Zombie zombie) => Vector3.Distance(zombie.getLocation(), Soldier.getLocation());

	/// <summary>A zombie on its way to the soldier, 8 to 12 m from him.</summary>
	static Zombie Coming() => Zombies().FirstOrDefault(z => Distance(z) > 8 && Distance(z) < 12);

	/// <summary>Runs frames until the condition holds, for at most the given seconds; returns whether it held.</summary>
	static bool Until(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 30 && !condition(); i++) Engine.Step();
		return condition();
	}

	[Fact]
	public void TheShopOpensAtItsTriggerSellsWithinTheFundsAndResumesTimeAndTheTutorialSellsOnlyThePistol()
	{
		Launch("level1", InventoryItem.SHOTGUN, InventoryItem.CLAYMORE);
		player.CreditFunds(1000);
		Press(1);
		Assert.False(Shown("ShopPanel"));

		Walk(3, 1);
		Press(1);
		Assert.True(Shown("ShopPanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.Null(GameObject.Find("HUD"));
		Assert.Equal("M1911,Shotgun", Titles(false));
		Assert.Equal("Claymore", Titles(true));
		Assert.Equal("BUY - $1200", Rows(false)[1].price.Text);

		Buy("SHOTGUN");
		Assert.Equal(300, player.Funds);
		Assert.Equal("AMMO - $100", Rows(false)[1].price.Text);
		Buy("CLAYMORE");
		Assert.Equal(100, player.Funds);
		Assert.Equal(2, Stock(ConsumableType.CLAYMORE_AMMO));
		Buy("CLAYMORE");
		Assert.Equal(100, player.Funds);
		Assert.Equal(2, Stock(ConsumableType.CLAYMORE_AMMO));
		// A stock that the inventory marks infinite can be used though it holds nothing.
		Assert.True(Soldier.getInventory().Consumables.GetConsumable(ConsumableType.INFINITE).TryConsume());

		Tap("Done");
		Assert.False(Shown("ShopPanel"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("24", Text("Ammo"));

		Play("tutorial");
		Walk(3, 1);
		Press(1);
		Assert.True(Shown("ShopPanel"));
		Assert.Equal("M1911", Titles(false));
		Assert.Empty(Rows(true));
	}

	[Fact]
	public void AClaymoreAMineAndARocketTurretDroppedInFrontOfTheSoldierEachKillZombies()
	{
		Launch("level1", InventoryItem.CLAYMORE, InventoryItem.EXPLOSIVE_MINE, InventoryItem.RPG_TURRET);
		player.CreditFunds(1500);
		Shop("CLAYMORE", "EXPLOSIVE_MINE", "RPG_TURRET");
		Soldier.Invincible = true;

		Assert.Equal("CLAYMORE", Anim("ItemImage"));
		Assert.True(Until(() => Coming() != null, 20));
		Face(Coming().getLocation());
		Press(0);
		Engine.RunFrames(20);
		Assert.NotNull(GameObject.Find("Claymore(Clone)"));
		int funds = player.Funds;
		Assert.True(Until(() => GameObject.Find("Claymore(Clone)") == null && player.Funds > funds, 20));

		// The mine goes down in a zombie's way, and the soldier backs off so that it follows him over it.
		Assert.Equal("EXPLOSIVE_MINE", Next());
		Assert.True(Until(() => Coming() != null, 20));
		Vector3 away = 2 * Soldier.getLocation() - Coming().getLocation();
		Face(Coming().getLocation());
		Press(0);
		Engine.RunFrames(20);
		Assert.NotNull(GameObject.Find("Mine(Clone)"));
		funds = player.Funds;
		Walk(away.x, away.z);
		Assert.True(Until(() => GameObject.Find("Mine(Clone)") == null && player.Funds > funds, 20));

		Assert.Equal("RPG_TURRET", Next());
		Assert.True(Until(() => Coming() != null, 20));
		Face(Coming().getLocation());
		Press(0);
		Engine.RunFrames(20);
		Assert.NotNull(GameObject.Find("Turret(Clone)"));
		funds = player.Funds;
		bool rocketFired = false;
		Assert.True(Until(() => (rocketFired |= GameObject.Find("Rocket(Clone)") != null) && player.Funds > funds, 20));
		// Its next rocket bursts at a zombie close by, and the blast destroys it.
		Assert.True(Until(() => GameObject.Find("Turret(Clone)") == null, 30));

		// A rocket that meets nothing is gone after 20 seconds.
		new RocketFiringGun(UnityInjector.get().Get<Testable.IResourceLoader>()).fire(new Vector3(0, 5, 0), Vector3.up);
		Assert.True(Until(() => GameObject.Find("Rocket(Clone)") == null, 21));
	}

	[Fact]
	public void AShotBarrelTakesOffAndBlowsUp()
	{
		Launch("level1");
		Shop("M1911");
		Soldier.Invincible = true;
		Transform barrel = GameObject.Find("Barrel").transform;
		Assert.True(ShootUntil(barrel, () => barrel.position.y > 2.5f, 10));
		Assert.True(Until(() => GameObject.Find("Barrel") == null, 6));
	}

	[Fact]
	public void ZombiesBreakTheBarricadeTheSoldierRepairsItAtHisCarpentrysRateAndItLaysMinesOutsideTheTutorial()
	{
		Boot(InventoryItem.BARRICADE_MINE).getWeaponResearch(InventoryItem.CARPENTRY).setParameter(WeaponParameter.SKILL, 5);
		Play("level1");
		var barricade = (Barricade)UnityEngine.Object.FindObjectOfType(typeof(Barricade));
		AnimationState look = barricade.controller.animation["Collapse"];
		Assert.NotNull(GameObject.Find("Mine(Clone)"));
		Assert.Equal(0, look.normalizedTime);

		// Behind the barricade, past its mine, the soldier has the zombies break through to him.
		Soldier.Invincible = true;
		Walk(-10, 10);
		Assert.True(Until(() => look.normalizedTime > 0.3f, 60));
		Assert.True(barricade.physicalCollider.enabled);
		// On their way the first of them sets off its mine.
		float mineGone = -1;
		Assert.True(Until(() =>
		{
			if (mineGone < 0 && GameObject.Find("Mine(Clone)") == null) mineGone = Time.time;
			return mineGone >= 0 && !barricade.physicalCollider.enabled;
		}, 60));
		Engine.RunSeconds(0.5f);
		Assert.Equal(1, look.normalizedTime);

		Walk(-7, 7);
		Input.SetMouseButton(1, true);
		Assert.True(Until(() => !barricade.isRepairable(), 2.5f));
		Input.SetMouseButton(1, false);
		Assert.True(barricade.physicalCollider.enabled);
		Engine.RunSeconds(1);
		Assert.Equal(0, look.normalizedTime);

		Assert.True(Until(() => GameObject.Find("Mine(Clone)") != null, 40));
		Assert.InRange(Time.time - mineGone, 30, 31);

		Play("tutorial");
		Assert.NotNull(GameObject.Find("Barricade"));
		Assert.Null(GameObject.Find("Mine(Clone)"));
	}

	[Fact]
	public void AnAllyJoinsAtItsTriggerKillsZombiesOnItsOwnAndFollowsThePlayer()
	{
		Launch("level1");
		Soldier.Invincible = true;
		var registry = UnityInjector.get().Get<SoldierRegistry>();
		Walk(0, -4);
		Assert.Equal(2, registry.soldiers.Length);
		Soldier ally = registry.soldiers.First(s => s != Soldier);
		Assert.True(Until(() => player.Funds >= 500 + 3 * 75, 30));

		Walk(12, -12);
		Assert.True(Until(() => Vector3.Distance(ally.getLocation(), Soldier.getLocation()) < 4, 10));
	}

	[Fact]
	public void AMachineGunTurretTurnsToTheZombiesThatComeAndKillsThem()
	{
		Launch("level1", InventoryItem.MACHINE_GUN_TURRET);
		player.CreditFunds(750);
		Shop("MACHINE_GUN_TURRET");
		Soldier.Invincible = true;
		Face(Soldier.getLocation() - Vector3.right);
		Press(0);
		Engine.RunFrames(20);
		int funds = player.Funds;
		Assert.True(Until(() => player.Funds >= funds + 6 * 75, 40));
	}
}
