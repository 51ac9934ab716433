/*
 * Tests for the lab scene. Each test reaches it through ToLab: a new install runs a first start,
 * applies a setup step, then restarts so that the second start reads what the first one saved, and
 * logs in from the monitor. After that the tests send messages to named objects with Tap and check
 * the panels, row texts, the zombucks balance, saved prefs and the log. The helpers read or change
 * the shared research, account and lab singletons.
 */
using System;
using System.Linq;
using Game;
using Ninject;
using UnityEngine;
using Xunit;
using static TestGame;

public class LabTests
{
	/// <summary>A second start, with what the first one left behind, then a click on the monitor to log in.</summary>
	static void ToLab(Action firstStart)
	{
		// A fresh data folder, so no research, balance or reward state from an earlier test
		// carries over.
		TestGame.NewInstall();
		TestGame.Start("boot");
		// Five frames let the first boot create the singletons that firstStart changes.
		Engine.RunFrames(5);
		// Changes made here are saved into the install's data, and the restarted game reads them
		// back.
		firstStart();
		// Keeps the data folder but resets the engine, container and prefs key, as a new process
		// would.
		TestGame.Restart();
		TestGame.Start("boot");
		Engine.RunFrames(30);
		Click("monitor");
		// Two seconds cover the camera's move to the lab screen and the login.
		Engine.RunSeconds(2);
	}

	static void Researchable(params InventoryItem[] items)
	{
		// Marks items as researchable, not unlocked, so their rows show faded and Rows reports
		// them as locked.
		foreach (var item in items) ResearchLab.unityInstance().getWeaponResearch(item).AvailableToResearch = true;
	}

	static LabController Lab() => (LabController)UnityEngine.Object.FindObjectOfType(typeof(LabController));

	static int Balance() => ZombucksAccount.unityInstance().Balance;

	/// <summary>Each row's title and price, marked locked when shown faded.</summary>
	static string Rows(UIScrollList list) => string.Join(",", list.GetComponentsInChildren<ListItemController>(true)
		.Select(r => r.title.Text + " " + r.price.Text + (r.icon.Color.a < 1 ? " locked" : "")));

	[Fact]
	public void LoggingInListsResearchableItemsInSortOrderWeaponsAndEquipmentApartAndBackLogsOut()
	{
		ToLab(() => Researchable(InventoryItem.SHOTGUN, InventoryItem.DEAGLE, InventoryItem.CLAYMORE));
		Assert.Contains("analytics page view: map lab", TestGame.Log);
		// The first login of the day shows the daily reward panel, and it is dismissed before the
		// lab can be opened.
		Assert.True(Shown("dailyRewardInfo"));
		Tap("Lab", "onDismissedDailyReward");
		Tap("Lab", "onViewLab");
		Assert.True(Shown("guns"));
		// M1911 is listed though it was never marked. The shotgun, passed first to Researchable,
		// comes last, so the order is the list's own sort order.
		Assert.Equal("M1911 0,Desert Eagle 1000 locked,Shotgun 2500 locked", Rows(Lab().selector.weaponList));
		Assert.Equal("Claymore 1500 locked", Rows(Lab().selector.equipmentList));

		// The first back leaves the lab for the main menu, and the second logs out back to the
		// desk.
		Tap("Lab", "onBackPressed");
		Assert.True(Shown("mainMenu"));
		Tap("Lab", "onBackPressed");
		Engine.RunSeconds(2);
		Assert.True(Shown("login"));
		// The camera returns to within 0.1 of the desk position.
		Assert.True((Camera.main.transform.position - new Vector3(0, 1, -1.2f)).magnitude < 0.1f);
	}

	[Fact]
	public void UnlockAndUpgradeDebitTheShownCostsAndTooFewZombucksBringInTheZombucksScreen()
	{
		ToLab(() => { Researchable(InventoryItem.SHOTGUN); ZombucksAccount.unityInstance().Credit(2650); });
		// 2700 is the 2650 credited in the first start plus the first day's 50 reward.
		Assert.Equal(2700, Balance());
		Tap("Lab", "onDismissedDailyReward");
		Tap("Lab", "onViewLab");
		Tap("SHOTGUN", "OnSelected");
		Assert.Equal("SHOTGUN", Text("itemTitle"));
		Assert.Equal("2500", Text("itemPrice"));

		Tap("unlock", "OnTap");
		// Unlocking debits the shown 2500: 2700 - 2500 = 200.
		Assert.Equal(200, Balance());
		Assert.False(Shown("locked"));
		// Index 1 is the shotgun's row after M1911, and it no longer carries the locked mark.
		Assert.Equal("Shotgun 2500", Rows(Lab().selector.weaponList).Split(',')[1]);
		Assert.Equal("+200", Text("stat1Cost"));
		// The first tap only asks for confirmation, and the second tap pays the +200, leaving 0.
		Tap("stat1", "OnClick");
		Assert.True(Shown("stat1Confirm"));
		Tap("stat1", "OnClick");
		Assert.Equal(0, Balance());
		Assert.Equal("+400", Text("stat1Cost"));
		// One upgrade shows the stat's second notch.
		Assert.False(GameObject.Find("stat1Notch2").GetComponent<PackedSprite>().IsHidden());

		Tap("stat2", "OnClick");
		// With a balance of 0, the confirmed upgrade opens the zombucks screen and debits nothing.
		Tap("stat2", "OnClick");
		Assert.True(Shown("zombucksScreen"));
		Assert.Equal(0, Balance());
		// The saved accuracy level is still 1 or unset, since 1 is also the default passed here.
		Assert.Equal(1, new UnityUserPrefs().GetInt("com.solsavan.weapons.SHOTGUN.ACCURACY", 1));
	}

	[Fact]
	public void AFullUpgradeUnlocksTheAchievementThatTheAchievementsViewChecks()
	{
		// The 4450 credit plus the 50 reward gives 4500, exactly what the full M1911 upgrade below
		// costs, because the balance ends at 0.
		ToLab(() => { Researchable(InventoryItem.CARPENTRY); ZombucksAccount.unityInstance().Credit(4450); });
		Tap("Lab", "onDismissedDailyReward");
		Tap("Lab", "onViewLab");
		Tap("M1911", "OnSelected");
		foreach (var stat in new[] { "stat1", "stat2", "stat3" })
			for (int i = 0; i < 8; i++) Tap(stat, "OnClick");
		Assert.Equal(0, Balance());
		// A stat at its top level has no button left.
		Assert.Null(GameObject.Find("stat3Button"));
		// An item with one stat shows that stat alone.
		Tap("selector", "onToolsButton");
		Tap("CARPENTRY", "OnSelected");
		Assert.True(Shown("stat1"));
		Assert.False(Shown("stat2"));

		Tap("Lab", "onBackPressed");
		Tap("Lab", "onBackPressed");
		Tap("Lab", "onViewAchievements");
		var rows = Lab().achievementsList.GetComponentsInChildren<AchievementListItem>();
		// All nine achievements are listed, and the filter below keeps only those whose checkbox
		// animation is "checked".
		Assert.Equal(9, rows.Length);
		Assert.Equal("MACHINIST COMPLETELY UPGRADED A WEAPON", string.Join(",", rows.Where(r => r.checkbox.GetCurAnim().name == "checked")
			.Select(r => r.title.Text + " " + r.description.Text)));
	}

	[Fact]
	public void TheDailyRewardIsCreditedOnceADayRisingOnConsecutiveDaysAndRestartingAfterAMissedOne()
	{
		TestGame.NewInstall();
		TestGame.Start("boot");
		Engine.RunFrames(5);
		Func<int, string> start = lastPlayed =>
		{
			// Moves the last-played date back by lastPlayed days. With 0 it keeps whatever date
			// the previous start saved.
			if (lastPlayed != 0) new UnityUserPrefs().SetString("com.mivatro.lastplaytimestamp", DateTime.Now.AddDays(lastPlayed).ToShortDateString());
			TestGame.Restart();
			TestGame.Start("boot");
			Engine.RunFrames(30);
			// Builds "balance: reward/state ..." for each day, using the day's animation name, or
			// "current" when its claim panel is shown.
			return Balance() + ": " + string.Join(" ", Lab().dailyRewardDays.Select(d => d.GetComponentInChildren<SpriteText>().Text + "/"
				+ (d.GetComponent<PackedSprite>().GetCurAnim()?.name ?? (Shown(d.name + "Claim") ? "current" : ""))));
		};
		// The first start credits 50 and makes day one current.
		Assert.Equal("50: 50/current 100/unclaimed 200/unclaimed 400/unclaimed", start(0));
		// A second start on the same day credits nothing, so the balance stays 50.
		Assert.Equal("50: 50/current 100/unclaimed 200/unclaimed 400/unclaimed", start(0));
		// A gap of one day continues the streak: day two pays 100, giving 150.
		Assert.Equal("150: 50/claimed 100/current 200/unclaimed 400/unclaimed", start(-1));
		// A gap of two days misses a day, so the streak restarts at day one and 50 more makes 200.
		Assert.Equal("200: 50/current 100/unclaimed 200/unclaimed 400/unclaimed", start(-2));
	}

	[Fact]
	public void AboutLinksOpenTheirAddressesAndAReviewAnswerIsRecorded()
	{
		// An empty first start, since no setup is needed.
		ToLab(() => { });
		Tap("Lab", "onDismissedDailyReward");
		Tap("Lab", "onViewAchievements");
		Tap("Lab", "onAboutTapped");
		Assert.True(Shown("about"));
		foreach (var link in new[] { "onFenmerexClicked", "onStrongmanClicked", "onBelterenClicked", "onSolronexClicked", "onWootClicked" })
			Tap("about", link);
		// One URL is logged for each tap, in tap order. Substring(9) drops the "OpenURL: " prefix.
		Assert.Equal(new[] { "http://www.twitter.com/examplestudio", "http://www.partnerstudio.example/", "http://www.composer.example/",
			"http://www.artist.example/", "http://comms.example/" }, TestGame.Log.Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9)));

		Tap("Lab", "onAgreedToReview");
		// Agreeing records the review on the UserInfo from the container and returns to the main
		// menu.
		Assert.True(UnityInjector.get().Get<UserInfo>().userHasDoneReview());
		Assert.True(Shown("mainMenu"));
		Tap("Lab", "onCancelReview");
		// The last word of each strategy analytics event, in the order logged.
		Assert.Equal(new[] { "reviewAccepted", "reviewRejected" }, TestGame.Log.Where(l => l.StartsWith("analytics event: map strategy ")).Select(l => l.Split(' ').Last()));
	}
}
