using System;
using System.Linq;
using Game;
using UnityEngine;

/// <summary>
/// The lab terminal on the desk's monitor: login, main menu, research lists and item details,
/// achievements and about, the daily reward days and the review request. Its panels deactivate
/// when dismissed, so only what is brought in shows; the row templates are prefabs.
/// </summary>
static partial class Scenes
{
	static LabController Lab(DeskCameraController desk)
	{
		var lab = desk.lab = Make<LabController>("Lab");
		var root = lab.gameObject;
		lab.buttonsPanel = Panel("labButtons", root);
		lab.backButtonAnim = Make<Animation>("labBack", lab.buttonsPanel.gameObject);
		lab.gameCenterPanel = Panel("labGameCenter", root);

		var login = Panel("login", root);
		var menu = Panel("mainMenu", root);
		lab.labButton = Make<UIButton>("labButton", menu.gameObject);
		lab.labButtonBG = Make<Animation>("labButtonBG", lab.labButton.gameObject);
		lab.achievementButton = Make<UIButton>("achievementButton", menu.gameObject);
		lab.achievementButtonBG = Make<Animation>("achievementButtonBG", lab.achievementButton.gameObject);
		lab.loginToMainMenu = Sync(root, new[] { menu }, login);

		// The research lists: guns and tools tabs over a list each, filled from the row template.
		var selector = lab.selector = Make<InventorySelector>("selector", root);
		var view = selector.gameObject.AddComponent<UIPanel>();
		view.deactivateAllOnDismiss = true;
		Sync(view.gameObject, new[] { view });
		selector.gunsButtonPanel = Panel("gunsTab", view.gameObject);
		lab.gunsBG = selector.gunsButtonPanel.gameObject.AddComponent<PackedSprite>();
		lab.gunsButtonText = Text("gunsText", selector.gunsButtonPanel.gameObject, "GUNS");
		lab.gunsButtonText.gameObject.AddComponent<Animation>();
		selector.toolsButtonPanel = Panel("toolsTab", view.gameObject);
		lab.toolsButtonRoot = selector.toolsButtonPanel.gameObject;
		lab.toolsBG = lab.toolsButtonRoot.AddComponent<PackedSprite>();
		lab.toolsButtonText = Text("toolsText", lab.toolsButtonRoot, "TOOLS");
		lab.toolsButtonText.gameObject.AddComponent<Animation>();
		lab.gunsPanel = selector.weaponPanel = Panel("guns", view.gameObject);
		selector.weaponList = Make<UIScrollList>("weaponList", lab.gunsPanel.gameObject);
		lab.equipmentListPanel = selector.equipmentPanel = Panel("tools", view.gameObject);
		selector.equipmentList = Make<UIScrollList>("equipmentList", lab.equipmentListPanel.gameObject);
		selector.listItemTemplate = Template("lab/listItem", ListItem);
		lab.mainMenuToSelector = Sync(root, new[] { view }, menu);

		Details(lab, view);

		// This view and the daily reward's explanation are not dismissed by LabController.Start, so they start dismissed.
		var achievements = Panel("achievements", root);
		achievements.Dismiss();
		lab.achievementTabBG = Make<PackedSprite>("achievementsTabBG", achievements.gameObject);
		lab.aboutButtonBG = Make<PackedSprite>("aboutTabBG", achievements.gameObject);
		lab.achievementsPanel = Panel("achievementsPanel", achievements.gameObject);
		lab.achievementsList = Make<UIScrollList>("achievementsList", lab.achievementsPanel.gameObject);
		lab.achievementTemplate = Template("lab/achievement", AchievementRow);
		var about = Panel("about", achievements.gameObject);
		about.gameObject.AddComponent<AboutController>();
		lab.aboutSynchroniser = Sync(root, new[] { about });
		lab.mainMenuToAchievements = Sync(root, new[] { achievements }, menu);

		// Day i shows base * 2^i: its sprite plays claimed or unclaimed, its claim button is a panel.
		lab.dailyRewardsDays = Panel("dailyRewards", root);
		lab.dailyRewardDays = Enumerable.Range(0, Enum.GetValues(typeof(DailyRewardProgress)).Length).Select(i =>
		{
			var day = Sprite("day" + i, lab.dailyRewardsDays.gameObject, "claimed", "unclaimed").gameObject;
			Text("day" + i + "Amount", day);
			Make<PackedSprite>("day" + i + "Claim", day).gameObject.AddComponent<UIPanel>();
			return day;
		}).ToArray();
		var dailyRewardInfo = Panel("dailyRewardInfo", root);
		dailyRewardInfo.Dismiss();
		lab.summonDailyReward = Sync(root, new[] { dailyRewardInfo });
		lab.summonReviewRequest = Sync(root, new[] { Panel("review", root) });
		LabZombucksAndReferrals(lab);
		return lab;
	}

	/// <summary>
	/// The item details beside the lists: title, image, description, the locked panel with the
	/// price, and three stat rows. Its controller stays active, so it starts with the scene.
	/// </summary>
	static void Details(LabController lab, UIPanel selectorView)
	{
		var details = lab.labDetails = Make<LabDetailsController>("labDetails", lab.gameObject);
		var shown = Panel("details", details.gameObject);
		lab.itemDetailsPanel = Sync(lab.gameObject, new[] { shown });
		lab.selectorToDetails = Sync(lab.gameObject, new[] { shown }, selectorView);
		var panel = shown.gameObject;
		details.itemTitle = Text("itemTitle", panel);
		details.image = Sprite("itemImage", panel, Enum.GetNames(typeof(InventoryItem)));
		details.lockedPanel = Panel("locked", panel);
		details.itemPriceLabel = Text("itemPrice", details.lockedPanel.gameObject);
		Button("unlock", details.lockedPanel.gameObject, ControlInput.UNLOCK_WEAPON);
		details.descriptionPanel = Panel("description", panel);
		details.itemDescription = Text("itemDescription", details.descriptionPanel.gameObject);
		details.stats = Enumerable.Range(1, 3).Select(i => Stat("stat" + i, panel)).ToArray();
		details.statPanels = details.stats.Select(s => s.GetComponent<UIPanel>()).ToArray();
	}

	/// <summary>A parameter's row: title, five notches, and a button showing the cost or, after a first click, a confirmation.</summary>
	static WeaponStatController Stat(string name, GameObject parent)
	{
		var stat = Make<WeaponStatController>(name, parent);
		var row = stat.gameObject;
		row.AddComponent<AudioSource>();
		row.AddComponent<UIPanel>().deactivateAllOnDismiss = true;
		stat.title = Text(name + "Title", row);
		stat.bg = Make<PackedSprite>(name + "BG", row);
		stat.notches = Enumerable.Range(1, 5).Select(i =>
		{
			var notch = Make<PackedSprite>(name + "Notch" + i, row);
			var blink = notch.gameObject.AddComponent<Animation>();
			blink.playAutomatically = false;
			blink.AddClip(new AnimationClip(), "blinkRed");
			return notch;
		}).ToArray();
		stat.button = Panel(name + "Button", row);
		stat.upgradeCost = Text(name + "Cost", stat.button.gameObject);
		stat.upgradeCost.gameObject.AddComponent<UIPanel>().deactivateAllOnDismiss = true;
		stat.textToggle = Sync(row, new[] { Panel(name + "Confirm", stat.button.gameObject) }, stat.upgradeCost.GetComponent<UIPanel>());
		return stat;
	}

	static GameObject AchievementRow()
	{
		var row = Make<AchievementListItem>("achievement");
		row.checkbox = Sprite("checkbox", row.gameObject, "checked", "unchecked");
		row.title = Text("achievementTitle", row.gameObject);
		row.description = Text("achievementDescription", row.gameObject);
		return row.gameObject;
	}

	static GameObject Template(string path, Func<GameObject> build)
	{
		Engine.RegisterPrefab(path, build);
		return (GameObject)Resources.Load(path);
	}

	static UIPanelSynchroniser Sync(GameObject on, UIPanel[] toBringIn, params UIPanel[] toDismiss)
	{
		var sync = on.AddComponent<UIPanelSynchroniser>();
		sync.toBringIn = toBringIn;
		sync.toDismiss = toDismiss;
		return sync;
	}
}
