/*
 * Boots the game end to end through TestGame and the Engine. It checks which scene first and later
 * starts reach and the analytics they log, what the loading screen shows as tips are scheduled,
 * how downloaded config is cached or replaced by the packaged file, and that a referral code
 * survives restarts. Serve starts a local server on a temp directory and then reads the referrals
 * URL from the environment. Dispose stops that server and clears the variable so no later test
 * sees it.
 */
using System;
using System.IO;
using System.Net;
using Game;
using Ninject;
using UnityEngine;
using Xunit;

public class BootTests : IDisposable
{
	HttpListener server;
	string url;

	void Serve(string dir)
	{
		server = TestGame.Serve(dir);
		url = Environment.GetEnvironmentVariable("REFERRALS_SERVICE_URL");
	}

	public void Dispose()
	{
		server?.Stop();
		Environment.SetEnvironmentVariable("REFERRALS_SERVICE_URL", null);
	}

	static void Boot()
	{
		TestGame.Start("boot");
		Engine.RunFrames(2);
		UnityInjector.get().Get<ConfigManager>().waitForSync();
		UnityInjector.get().Get<ReferralsProxy>().waitForPoll();
	}

	[Fact]
	public void FirstStartEndsInTheIntroAndLaterOnesInTheMapThroughTheLoader()
	{
		TestGame.NewInstall();
		Boot();
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.Equal(new[] { "analytics event: boot install installed", "analytics page view: loader", "analytics page view: intro" }, TestGame.Log.FindAll(l => l.StartsWith("analytics")));
		Assert.True(Directory.Exists(Path.Combine(Application.persistentDataPath, "config")));

		TestGame.Restart();
		Boot();
		Assert.Equal("map", Application.loadedLevelName);
		Assert.Equal(new[] { "analytics page view: loader", "analytics page view: map" }, TestGame.Log.FindAll(l => l.StartsWith("analytics")));
	}

	/// <summary>Lets the loader scene queued by loadLevel come in, runs its first frame (artwork shown, its texture, sprite hidden), then the frame its load ends.</summary>
	static (bool, string, bool) Loading()
	{
		if (Application.loadedLevelName != "loader") Engine.Step();
		var loading = (LoadingController)UnityEngine.Object.FindObjectOfType(typeof(LoadingController));
		var material = loading.image.renderer.material;
		var sprite = loading.GetComponent<PackedSprite>();
		Engine.RunFrames(2);
		return (loading.image.active, material.mainTexture.name, sprite.IsHidden());
	}

	[Fact]
	public void LoadingScreenHidesItsArtworkOnceShowsScheduledTipsOnceAndLoadsTheStoredLevel()
	{
		TestGame.NewInstall();
		Engine.LoadScene("loader");
		var (shown, art, spriteHidden) = Loading();
		// On a fresh install with no tip scheduled, the image stays inactive, the texture is one
		// of final/1 to final/9, the sprite is visible and the loader goes on to map.
		Assert.False(shown);
		Assert.Matches("^final/[1-9]$", art);
		Assert.False(spriteHidden);
		Assert.Equal("map", Application.loadedLevelName);

		LoadingController.scheduleLevelStructureTip();
		LoadingController.scheduleDifficultyTip();
		LoadingController.loadLevel("intro");
		// Scheduling both tips shows Hints/hintsUpgrades with the sprite hidden; the next load
		// falls back to artwork, so those tips do not carry over.
		Assert.Equal((true, "Hints/hintsUpgrades", true), Loading());
		Assert.Equal("intro", Application.loadedLevelName);

		LoadingController.loadLevel("intro");
		(shown, art, spriteHidden) = Loading();
		Assert.Matches("^final/[1-9]$", art);
		Assert.False(spriteHidden);

		LoadingController.scheduleLevelStructureTip();
		LoadingController.loadLevel("intro");
		Assert.Equal((true, "Hints/hintsDifficulty", true), Loading());
	}

	[Fact]
	public void ConfigRefreshCachesGoodDownloadsKeepsTheCacheOnBadOnesAndFallsBackToPackagedFiles()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// The served config sets dailyRewardExponentBase to 7; the next run serves broken XML,
		// which must be rejected while the cached 7 is kept.
		File.WriteAllText(Path.Combine(dir, "config.xml"), "<config><dailyRewards enabled='true'><dailyRewardExponentBase>7</dailyRewardExponentBase></dailyRewards></config>");
		Serve(dir);
		TestGame.NewInstall();
		Boot();
		Assert.Contains("Cached locally: config/config.xml", TestGame.Log);

		File.WriteAllText(Path.Combine(dir, "config.xml"), "<config>");
		TestGame.Restart();
		Boot();
		Assert.Contains("Problem parsing: config/config.xml", TestGame.Log);
		Assert.Equal(7, UnityInjector.get().Get<CorpusConfig>().dailyRewardExponentBase);
		Assert.Contains("Found local cache of config/config", TestGame.Log);

		// With the server stopped and a new install there is no cache, so the packaged config
		// supplies 50.
		server.Stop();
		TestGame.NewInstall();
		Boot();
		Assert.Contains(TestGame.Log, l => l.StartsWith("Problem caching"));
		Assert.Equal(50, UnityInjector.get().Get<CorpusConfig>().dailyRewardExponentBase);
		Assert.Contains("Using local config file:config/config", TestGame.Log);
	}

	[Fact]
	public void ReferralRegistrationKeepsItsCodeAcrossRestartsAndCountsReferrals()
	{
		Serve(Directory.CreateTempSubdirectory().FullName);
		TestGame.NewInstall();
		Boot();
		var proxy = UnityInjector.get().Get<ReferralsProxy>();
		string code = proxy.getMyReferralCode();
		Assert.NotNull(code);
		proxy.poll(); // as the lab's refresh does: stores what the last poll left
		proxy.waitForPoll();
		// A second registration acts as a friend who submits this install's code to the served
		// service; after a restart the proxy counts that one referral.
		var friend = new ReferralsHttpAdapter(url, new UnityLogger());
		Assert.Equal(ReferralsAdapterResponse.OK, friend.submitReferal(friend.register(), code));

		TestGame.Restart();
		Boot();
		proxy = UnityInjector.get().Get<ReferralsProxy>();
		Assert.Equal(code, proxy.getMyReferralCode());
		Assert.Equal(1, proxy.checkAndResetReferralCount());

		server.Stop();
		TestGame.Restart();
		Boot();
		Assert.Equal("map", Application.loadedLevelName);
		Assert.Equal(code, UnityInjector.get().Get<ReferralsProxy>().getMyReferralCode());
	}
}
