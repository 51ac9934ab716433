/*
 * Plays a gauntlet level and an endless level through TestGame, stepping the Engine and driving
 * input and taps. It checks spawner switching, the win and its rewards, the endless timer freezing
 * during pause, and the survival time shown again after clicking endless1 on the map.
 */
using System;
using System.Linq;
using Game;
using Ninject;
using UnityEngine;
using Xunit;
using static TestGame;

public class GauntletTests
{
	/// <summary>
	/// Names of the enabled GauntletSpawner objects, sorted and comma-joined, so that the active
	/// set can be compared as one string.
	/// </summary>
	static string Enabled() => string.Join(",", UnityEngine.Object.FindObjectsOfType(typeof(GauntletSpawner)).Cast<GauntletSpawner>()
		.Where(s => s.enabled).Select(s => s.name).OrderBy(n => n));

	[Fact]
	public void OnlyTheNearestSpawnersSpawnAsTheSoldierRunsToTheExitWhichWins()
	{
		TestGame.NewInstall();
		TestGame.Start("gauntlet1");
		Player player = UnityInjector.get().Get<Player>();
		ZombiePool pool = UnityInjector.get().Get<ZombiePool>();
		Assert.Equal(1000, player.Funds);
		Engine.RunSeconds(1);
		Assert.Equal("Spawner1,Spawner2", Enabled());
		Engine.RunSeconds(5.5f);
		Assert.Equal(2, pool.totalEverSpawned);
		// After 6.5 seconds with the soldier idle, two zombies have spawned, both at z below 10.
		Assert.All(pool.spawned, z => Assert.True(z.getLocation().z < 10));

		Input.SetAxis("Vertical", 1);
		float reranked = float.NaN;
		// Walks forward until game over, with a 600-frame cap; reranked records the soldier's z on
		// the first frame that Spawner3 and Spawner4 take over.
		for (int frame = 0; !Shown("GameOverPanel") && frame < 600; frame++)
		{
			Engine.Step();
			if (float.IsNaN(reranked) && Enabled() == "Spawner3,Spawner4") reranked = player.soldier.getLocation().z;
		}
		Assert.InRange(reranked, 10, 28);
		Assert.Equal("win", Anim("Result"));
		Assert.Equal(LevelProgress.BRONZE, LevelProgressionTracker.getProgress("gauntlet1"));
		Assert.Equal(150, ZombucksAccount.unityInstance().Balance);

		Tap("GameOver", "onExit");
		Engine.RunSeconds(3);
		Assert.Equal("map", Application.loadedLevelName);
	}

	[Fact]
	public void TheEndlessTimerCountsWhileTimeRunsAndItsBestTimeShowsInTheDossier()
	{
		TestGame.NewInstall("5");
		TestGame.Start("boot");
		Engine.RunFrames(5);
		new UnityUserPrefs().SetInt("com.fenmerexgames.levelprogress.level1", (int)LevelProgress.BRONZE);
		AchievementManager.registerNewSurvivalTime(TimeSpan.FromSeconds(3));
		LoadingController.loadLevel("endless1", LevelProgress.GOLD);
		Engine.RunSeconds(4);
		Assert.Equal("endless1", Application.loadedLevelName);
		string before = Text("Timer");
		Tap("Pause");
		Engine.RunSeconds(3);
		Assert.Equal(before, Text("Timer"));
		Tap("Resume");

		for (int frame = 0; !Shown("GameOverPanel") && frame < 3000; frame++) Engine.Step();
		string survived = Text("Timer");
		Assert.Matches("^00:[01][0-9]$", survived);
		// The timer text is zero-padded mm:ss, so an ordinal compare orders the times.
		Assert.True(string.CompareOrdinal(survived, before) > 0);
		Assert.Contains(TestGame.Log, l => l.Contains("gameplay player_lost BRONZE"));

		Tap("GameOver/GameOverMenu/GameOverPanel/Exit");
		Engine.RunSeconds(6);
		Click("map");
		Engine.RunSeconds(2);
		Click("endless1");
		Assert.Equal(survived, Text("minutes") + ":" + Text("seconds"));
	}
}
