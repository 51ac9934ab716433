/*
 * Zombucks tests: the proxy's offline credit and debit queue, the zombucks list per group, paid
 * and free packs, and referrals through a local server. Serve stores that server in a field, and
 * Dispose stops it and clears its URL afterwards. NewPlayerInLab sets an A/B group in prefs
 * between two starts. ToLab then waits for the referral poll, logs in and dismisses the daily
 * reward.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Game;
using Ninject;
using UnityEngine;
using Xunit;
using static TestGame;

public class ZombucksTests : IDisposable
{
	[Fact]
	public void TapjoyProxySendsOneRequestAtATimeAndResendsUnconfirmedOnesAfterARestart()
	{
		TestGame.NewInstall();
		var plugin = (FakeTapjoyPlugin)UnityInjector.get().Get<ITapJoyPlugin>();
		// While the plugin is broken, awards and spends are queued in prefs instead, with credits
		// joined by "|".
		plugin.broken = true;
		var proxy = UnityInjector.get().Get<TapjoyProxy>();
		proxy.awardPoints(50);
		proxy.awardPoints(20);
		proxy.spendPoints(5);
		Assert.Equal("50|20", proxy.prefs.GetString("com.solsavan.tapjoyproxy.credits", ""));
		Assert.Equal("5", proxy.prefs.GetString("com.solsavan.tapjoyproxy.debits", ""));
		Assert.Equal(0, plugin.balance);
		// A balance fetched while the award awaits its reply does not send the award again.
		plugin.broken = false;
		proxy.getTapPoints();
		Assert.Equal(0, plugin.balance);

		// The new proxy sends the saved queue on start, so the plugin reaches 50 + 20 - 5 = 65 and
		// nothing stays pending.
		TestGame.Restart();
		plugin = (FakeTapjoyPlugin)UnityInjector.get().Get<ITapJoyPlugin>();
		proxy = UnityInjector.get().Get<TapjoyProxy>();
		Assert.Equal(65, plugin.balance);
		Assert.Equal(0, proxy.pendingCreditCount + proxy.pendingDebitCount);
		Assert.True(proxy.tapPointsFresh);
	}
	HttpListener server;

	void Serve()
	{
		// Configs are served from a new, empty temporary folder.
		server = TestGame.Serve(Directory.CreateTempSubdirectory().FullName);
	}

	public void Dispose()
	{
		// The server is null in tests that never called Serve.
		server?.Stop();
		// Clears the URL so that later tests in the same process do not use the stopped server.
		Environment.SetEnvironmentVariable("REFERRALS_SERVICE_URL", null);
	}

	static ReferralsProxy Referrals() => UnityInjector.get().Get<ReferralsProxy>();

	/// <summary>A later start (the first ends in the intro), into the map and logged in to the lab's main menu.</summary>
	static void ToLab()
	{
		TestGame.Start("boot");
		// Waits for the referral poll before running frames, so its result is handled before
		// login.
		Referrals().waitForPoll();
		Engine.RunFrames(30);
		Click("monitor");
		Engine.RunSeconds(2);
		Tap("Lab", "onDismissedDailyReward");
	}

	static void NewPlayerInLab(string group = "G_0")
	{
		TestGame.NewInstall();
		TestGame.Start("boot");
		Engine.RunFrames(5);
		// The group is saved in the first start and read by the second.
		new UnityUserPrefs().SetString("com.fenmerexgames.state.ab", group);
		TestGame.Restart();
		ToLab();
	}

	/// <summary>From the main menu to an item's details, where the balance shows, and its zombucks button.</summary>
	static void ToZombucks()
	{
		Tap("Lab", "onViewLab");
		Tap("M1911", "OnSelected");
		Tap("Lab", "onZombucksTapped");
	}

	static GameObject[] Rows() => GameObject.Find("zombucksList").GetComponentsInChildren<ProductPurchaseListItemController>().Select(r => r.gameObject).ToArray();

	static string Labels() => string.Join("|", Rows().Select(r => r.GetComponent<SpriteText>().Text));

	static void Buy(string label)
	{
		// First throws when no row has the label, which fails the test.
		Rows().First(r => r.GetComponent<SpriteText>().Text == label).SendMessage("onClicked");
		Engine.Step();
	}

	static string Balance() => Text("zombucksBalance");

	[Fact]
	public void TheListShowsTheGroupsPacksInSortOrderWithRateUsShareAndFreeOffers()
	{
		Serve();
		NewPlayerInLab("G_1");
		ToZombucks();
		Assert.True(Shown("zombucksScreen"));
		// Group G_1 lists the free offers first, then its paid packs by price.
		Assert.Equal("100 - RATE US!|100 - SHARE!|EARN FREE ZB!|6,000 - $0.99|14,000 - $1.49|25,000 - $2.49", Labels());
		Assert.Equal("$50", Balance()); // the first day's reward
	}

	[Fact]
	public void APaidPackFailsUnpaidAndOnlyAnApprovedPurchaseCreditsAndCountsIt()
	{
		NewPlayerInLab();
		ToZombucks();
		Buy("3,000 - $0.99");
		string id = ZombucksDenomination.getDenominations().Values.First(d => d.DisplayName == "3,000 - $0.99").Id;
		// The purchase logs a failure with the pack id and 0, closes the screen and leaves the
		// balance at $50.
		Assert.Contains("analytics event: map financial purchase_failed " + id + " 0", TestGame.Log);
		Assert.False(Shown("zombucksScreen"));
		Assert.Equal("$50", Balance());

		// Only the approved purchase credits the pack, $50 + 3000 = $3050, and logs one purchase
		// for its id.
		IABAndroidManager.testSucceedPurchase(id);
		Assert.Equal("$3050", Balance());
		Assert.Equal(1, new UnityUserPrefs().GetInt("purchaselog." + id, 0));
	}

	[Fact]
	public void RateUsCreditsOnceAndLeavesTheList()
	{
		NewPlayerInLab();
		ToZombucks();
		Buy("100 - RATE US!");
		// The rate-us row leaves the list at once, before its credit arrives.
		Assert.Equal("EARN FREE ZB!", Rows()[0].GetComponent<SpriteText>().Text);
		Engine.RunSeconds(4);
		// The credit lands within four seconds: 50 + 100 = 150.
		Assert.Equal("$150", Balance());

		TestGame.Restart();
		ToLab();
		ToZombucks();
		Assert.DoesNotContain("RATE US", Labels());
	}

	[Fact]
	public void OffersEarnedAndCreditsMadeOfflineKeepTheBalanceInStepAcrossARestart()
	{
		NewPlayerInLab();
		ToZombucks();
		var plugin = (FakeTapjoyPlugin)UnityInjector.get().Get<ITapJoyPlugin>();
		Buy("EARN FREE ZB!");
		plugin.simulateEarnedAmount(250);
		// The earned 250 is added to the 50 reward.
		Assert.Equal("$300", Balance());

		plugin.offline = true;
		Tap("Lab", "onZombucksTapped");
		Buy("100 - RATE US!");
		Engine.RunSeconds(4);
		// Offline, the rate-us 100 still shows locally and waits in the proxy's credit queue.
		Assert.Equal("$400", Balance());
		Assert.Equal("100", new UnityUserPrefs().GetString("com.solsavan.tapjoyproxy.credits", ""));

		TestGame.Restart();
		ToLab();
		ToZombucks();
		Assert.NotNull(GameObject.Find(TapjoyCallbackHandler.GAME_OBJECT_NAME));
		Assert.Equal("$400", Balance());
		// After the restart the queued credit is sent, so the plugin and the shown balance agree
		// at 400.
		Assert.Equal(400, ((FakeTapjoyPlugin)UnityInjector.get().Get<ITapJoyPlugin>()).balance);
	}

	[Fact]
	public void ShareOpensTheReferralsMenuWithTheCodeAndTellFriendsOpensMailAndTwitterOnce()
	{
		Serve();
		NewPlayerInLab();
		ToZombucks();
		Buy("100 - SHARE!");
		Assert.True(Shown("referrals"));
		string code = Referrals().getMyReferralCode();
		Assert.Equal(code, Text("referralCode"));

		Tap("Lab", "onTellFriends");
		Assert.True(Shown("referFriends"));
		Tap("Lab", "onReferralEmail");
		Tap("tweet", "onClicked");
		// The second tweet tap opens nothing, so only two URLs are logged: mail, then tweet.
		Tap("tweet", "onClicked");
		var urls = TestGame.Log.Where(l => l.StartsWith("OpenURL: ")).ToArray();
		Assert.Equal(2, urls.Length);
		Assert.StartsWith("OpenURL: mailto:?subject=", urls[0]);
		// The message text is URL-encoded, with %20 for spaces, and carries the player's code.
		Assert.Contains("Enter%20code%20" + code, urls[0]);
		Assert.StartsWith("OpenURL: http://twitter.com/intent/tweet?text=", urls[1]);
		// Sharing pays 100 on top of the first day's 50.
		Assert.Equal(150, ZombucksAccount.unityInstance().Balance);
	}

	[Fact]
	public void AFriendsCodeRewardsBothAtTheirNextPollAndAWrongOneFailsAndCanBeReplaced()
	{
		Serve();
		NewPlayerInLab();
		Tap("Lab", "onViewReferrals");
		// Keeps the first player's code and data folder for use later.
		string code = Text("referralCode"), first = Environment.GetEnvironmentVariable("GAME_DATA_PATH");

		// A second new install plays the friend who enters the code.
		NewPlayerInLab();
		Tap("Lab", "onViewReferrals");
		// The waits after opening the form and after entering a code let the referral poll handle
		// the server's reply. The result tells whether the enter-code button is still shown.
		Func<string, bool> enter = text =>
		{
			Tap("Lab", "onViewEnterCode");
			Referrals().waitForPoll();
			GameObject.Find("referralCodeField").GetComponent<UITextField>().Text = text;
			Tap("Lab", "onCodeEntered");
			Referrals().waitForPoll();
			Engine.RunSeconds(1);
			return Shown("enterCodeButton");
		};
		// A wrong code fails and leaves the button, so another code can be tried.
		Assert.True(enter("NOCODE"));
		Assert.Contains("analytics event: map referrals code_enter_fail", TestGame.Log);
		// The right code hides the button and pays 100: 50 + 100 = 150.
		Assert.False(enter(code));
		Assert.Contains("analytics event: map referrals code_enter_success", TestGame.Log);
		Assert.Equal(150, ZombucksAccount.unityInstance().Balance);

		// The first player's folder is restored, and their next poll, in ToLab, pays them the same
		// 100.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", first);
		TestGame.Restart();
		ToLab();
		Assert.Equal(150, ZombucksAccount.unityInstance().Balance);
	}
}
