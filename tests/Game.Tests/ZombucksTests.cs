using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Game;
using Ninject;
using UnityEngine;
using Xunit;

public class ZombucksTests : IDisposable
{
	[Fact]
	public void CreditAndDebitKeepTheBalanceAcrossARestart()
	{
		TestGame.NewInstall();
		var account = UnityInjector.get().Get<ZombucksAccount>();
		account.Credit(100);
		Assert.False(account.Debit(150));
		Assert.True(account.Debit(30));
		Assert.Equal(70, account.Balance);

		TestGame.Restart();
		Assert.Equal(70, UnityInjector.get().Get<ZombucksAccount>().Balance);
	}

	[Fact]
	public void TapjoyProxySendsOneRequestAtATimeAndResendsUnconfirmedOnesAfterARestart()
	{
		TestGame.NewInstall();
		var plugin = (FakeTapjoyPlugin)UnityInjector.get().Get<ITapJoyPlugin>();
		plugin.broken = true;
		var proxy = UnityInjector.get().Get<TapjoyProxy>();
		proxy.awardPoints(50);
		proxy.awardPoints(20);
		proxy.spendPoints(5);
		Assert.Equal("50|20", proxy.prefs.GetString("com.solsavan.tapjoyproxy.credits", ""));
		Assert.Equal("5", proxy.prefs.GetString("com.solsavan.tapjoyproxy.debits", ""));
		Assert.Equal(0, plugin.balance);

		TestGame.Restart();
		plugin = (FakeTapjoyPlugin)UnityInjector.get().Get<ITapJoyPlugin>();
		proxy = UnityInjector.get().Get<TapjoyProxy>();
		Assert.Equal(65, plugin.balance);
		Assert.Equal(0, proxy.pendingCreditCount + proxy.pendingDebitCount);
		Assert.True(proxy.tapPointsFresh);
	}
	HttpListener server;

	/// <summary>Starts a referrals service on a free port and points the game at it.</summary>
	void Serve()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = ReferralsServer.Start(port, Directory.CreateTempSubdirectory().FullName);
		Environment.SetEnvironmentVariable("REFERRALS_SERVICE_URL", "http://127.0.0.1:" + port);
	}

	public void Dispose()
	{
		server?.Stop();
		Environment.SetEnvironmentVariable("REFERRALS_SERVICE_URL", null);
	}

	/// <summary>Boots as a later start does (the first one goes to the intro) and runs into the map.</summary>
	static void ToMap()
	{
		TestGame.Start("boot");
		UnityInjector.get().Get<ReferralsProxy>().waitForPoll();
		Engine.RunFrames(30);
	}

	static void NewPlayerInMap(string group = "G_0")
	{
		TestGame.NewInstall();
		ToMap();
		new UnityUserPrefs().SetString("com.fenmerexgames.state.ab", group);
		TestGame.Restart();
		ToMap();
	}

	static List<GameObject> Rows() => UnityEngine.Object.FindObjectsOfType(typeof(ProductPurchaseListItemController)).Select(c => ((Component)c).gameObject).ToList();

	static string Labels() => string.Join("|", Rows().Select(r => r.GetComponent<SpriteText>().Text));

	static void Buy(string label)
	{
		Rows().First(r => r.GetComponent<SpriteText>().Text == label).SendMessage("onClicked");
		Engine.Step();
	}

	static string Balance() => GameObject.Find("balance").GetComponent<SpriteText>().Text;

	[Fact]
	public void TheListShowsTheGroupsPacksInSortOrderWithRateUsShareAndFreeOffers()
	{
		Serve();
		NewPlayerInMap("G_1");
		Assert.Equal("100 - RATE US!|100 - SHARE!|EARN FREE ZB!|6,000 - $0.99|14,000 - $1.49|25,000 - $2.49", Labels());
		Assert.Equal("$0", Balance());
	}

	[Fact]
	public void APaidPackFailsUnpaidAndOnlyAnApprovedPurchaseCreditsAndCountsIt()
	{
		NewPlayerInMap();
		Buy("3,000 - $0.99");
		string id = "com.fenmerexgames.corpus.zombucks.tranche.1";
		Assert.Contains("analytics event: map financial purchase_failed " + id + " 0", TestGame.Log);
		Assert.Equal("$0", Balance());
		Assert.Equal(5, Rows().Count);

		IABAndroidManager.testSucceedPurchase(id);
		Assert.Equal("$3000", Balance());
		Assert.Equal(1, new UnityUserPrefs().GetInt("purchaselog." + id, 0));
	}

	[Fact]
	public void RateUsCreditsOnceAndLeavesTheList()
	{
		NewPlayerInMap();
		Buy("100 - RATE US!");
		Assert.Equal("EARN FREE ZB!", Rows()[0].GetComponent<SpriteText>().Text);
		Engine.RunSeconds(4);
		Assert.Equal("$100", Balance());

		TestGame.Restart();
		ToMap();
		Assert.Equal("$100", Balance());
		Assert.DoesNotContain("RATE US", Labels());
	}

	[Fact]
	public void OffersEarnedAndCreditsMadeOfflineKeepTheBalanceInStepAcrossARestart()
	{
		NewPlayerInMap();
		var plugin = (FakeTapjoyPlugin)UnityInjector.get().Get<ITapJoyPlugin>();
		Buy("EARN FREE ZB!");
		plugin.simulateEarnedAmount(250);
		Assert.Equal("$250", Balance());

		plugin.offline = true;
		Buy("100 - RATE US!");
		Engine.RunSeconds(4);
		Assert.Equal("$350", Balance());
		Assert.Equal("100", new UnityUserPrefs().GetString("com.solsavan.tapjoyproxy.credits", ""));

		TestGame.Restart();
		ToMap();
		Assert.NotNull(GameObject.Find(TapjoyCallbackHandler.GAME_OBJECT_NAME));
		Assert.Equal("$350", Balance());
		Assert.Equal(350, ((FakeTapjoyPlugin)UnityInjector.get().Get<ITapJoyPlugin>()).balance);
	}
}
