using Game;
using Ninject;
using Xunit;

public class ZombucksTests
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
}
