/*
 * Level tests. Launch makes a seeded install, loads level1 at BRONZE through the loader, waits out
 * the pod landing and returns the container's Player. The tests steer the soldier with axes, mouse
 * buttons and taps, then check the result panel's animation, the lifetime stats kept in prefs,
 * level progress, zombucks and analytics lines in the log.
 */
using System.Linq;
using Game;
using Ninject;
using UnityEngine;
using Xunit;
using static TestGame;

public class LevelTests
{
	/// <summary>Boots, launches level1 at BRONZE as the map's dossier does, and waits out the pod landing.</summary>
	static Player Launch()
	{
		// Seed "5" makes the Random repeat, so the waves and the kill count asserted below are the
		// same on every run.
		TestGame.NewInstall("5");
		TestGame.Start("boot");
		LoadingController.loadLevel("level1", LevelProgress.BRONZE);
		Engine.RunSeconds(5);
		Assert.Equal("level1", Application.loadedLevelName);
		return UnityInjector.get().Get<Player>();
	}

	/// <summary>
	/// Returns 0 for a stat that was never written.
	/// </summary>
	static int Stat(string name) { return new UnityUserPrefs().GetInt("com.solsavan.stats.lifetime." + name, 0); }

	[Fact]
	public void ABronzeLevelIsWonByShootingEveryZombieAndPaysItsRewards()
	{
		Player player = Launch();
		Assert.Equal(500, player.Funds);

		// Walks right to the weapons shop, opens it with the right button and buys the pistol.
		Input.SetAxis("Horizontal", 1);
		// Ten frames of right input, then ten still frames, leave the soldier at the shop trigger.
		Engine.RunFrames(10);
		Input.SetAxis("Horizontal", 0);
		Engine.RunFrames(10);
		Press(1);
		Tap("ListItem(Clone)", "OnSelected");
		Tap("Done");

		// Aims the mouse at the nearest living zombie and clicks until the level ends.
		bool roundEndShown = false;
		// The 6000-frame cap makes a stuck level fail instead of looping.
		for (int frame = 0; !Shown("GameOverPanel") && frame < 6000; frame++)
		{
			// Squared distance ranks the zombies in the same order as distance does, without a
			// square root.
			Zombie target = Zombies().OrderBy(z => (z.getLocation() - player.soldier.getLocation()).sqrMagnitude).FirstOrDefault();
			if (target != null) Input.mousePosition = Camera.main.WorldToScreenPoint(target.getLocation());
			// The button goes down only on even frames, so every press is a fresh click.
			Input.SetMouseButton(0, target != null && frame % 2 == 0);
			Engine.Step();
			// RoundEnd is shown only between rounds, so it is checked on every frame.
			roundEndShown |= Shown("RoundEnd");
		}

		Assert.Equal("win", Anim("Result"));
		Assert.True(roundEndShown);
		// Three rounds of 5, 8 and 12 zombies make 25 kills.
		Assert.Equal(5 + 8 + 12, Stat("LIFETIME_KILLS"));
		// 400 is left of the starting 500 after the shop purchase, and each kill pays 75: 400 +
		// 1875 = 2275.
		Assert.Equal(400 + 75 * 25, player.Funds);
		Assert.Equal(LevelProgress.BRONZE, LevelProgressionTracker.getProgress("level1"));
		Assert.Equal(100, ZombucksAccount.unityInstance().Balance);
		// A bronze win opens the shotgun for research but not the claymore.
		Assert.True(ResearchLab.unityInstance().getWeaponResearch(InventoryItem.SHOTGUN).AvailableToResearch);
		Assert.False(ResearchLab.unityInstance().getWeaponResearch(InventoryItem.CLAYMORE).AvailableToResearch);
		Assert.Contains(TestGame.Log, l => l.Contains("gameplay player_won BRONZE"));
	}

	[Fact]
	public void ASoldierWhoStandsStillIsKilledAndTheLevelIsLost()
	{
		TestGame.NewInstall();
		// Unseeded, and started straight in level1 without the boot scene or the loader.
		TestGame.Start("level1");
		Soldier soldier = UnityInjector.get().Get<Player>().soldier;
		bool tinted = false;
		for (int frame = 0; !Shown("GameOverPanel") && frame < 3000; frame++)
		{
			Engine.Step();
			// The damage tint exists only while the soldier is being hit, so it is sampled on
			// every frame.
			tinted |= GameObject.Find("DamageTint") != null;
		}

		Assert.Equal("lose", Anim("Result"));
		Assert.True(tinted);
		Assert.Equal(SoldierState.DEAD, soldier.getState());
		Assert.True(soldier.Obj.destroyed);
		Assert.Equal(1, Stat("LIFETIME_DEATHS"));
		// A loss records no level progress and pays no zombucks.
		Assert.Equal(LevelProgress.NONE, LevelProgressionTracker.getProgress("level1"));
		Assert.Equal(0, ZombucksAccount.unityInstance().Balance);
	}

	[Fact]
	public void ThePauseMenuStopsTimeResumesRestartsQuitsAndExitsToTheMap()
	{
		Launch();
		Tap("Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("PausePanel"));
		Assert.Equal("FARMHOUSE", GameObject.Find("PauseMenu/PausePanel/Title").GetComponent<SpriteText>().Text);
		Tap("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("PausePanel"));

		Soldier first = UnityInjector.get().Get<Player>().soldier;
		Tap("Pause");
		Tap("Restart");
		Engine.RunSeconds(5);
		Assert.Equal("level1", Application.loadedLevelName);
		// Restart reloads the level with a new soldier object and time running again.
		Assert.NotSame(first, UnityInjector.get().Get<Player>().soldier);
		Assert.Equal(1, Time.timeScale);

		Tap("Pause");
		Tap("Quit");
		// Quitting ends the level as a loss, counts a death and logs both the quit and the loss.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("lose", Anim("Result"));
		Assert.Equal(1, Stat("LIFETIME_DEATHS"));
		Assert.Contains(TestGame.Log, l => l.Contains("gameplay player_quit BRONZE"));
		Assert.Contains(TestGame.Log, l => l.Contains("gameplay player_lost BRONZE"));

		Tap("GameOver/GameOverMenu/GameOverPanel/Exit");
		// Exit sets this pref before the map loads, three frames later.
		Assert.True(new UnityUserPrefs().GetBool("com.solsavan.loading.showlevelstructure", false));
		Engine.RunFrames(3);
		Assert.Equal("map", Application.loadedLevelName);
	}
}
