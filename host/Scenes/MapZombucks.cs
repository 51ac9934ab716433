using Game;
using UnityEngine;

/// <summary>
/// The map scene's zombucks and referrals parts: MapController over the lab, the billing manager,
/// the zombucks screen with its list of packs (rows made from the purchase template), the balance,
/// and the lab's referrals menu, enter-code and tell-friends screens.
/// </summary>
static partial class Scenes
{
	/// <summary>Built before the lab, so the list and the balance start with the scene before the lab dismisses them.</summary>
	static void Zombucks()
	{
		var map = Make<MapController>("mapMenus");
		Make<BillingManager>("Billing", map.gameObject);
		map.zombucksPanel = Panel("zombucksScreen", map.gameObject);
		var list = Make<ZombucksPurchaseListController>("zombucksList", map.zombucksPanel.gameObject);
		list.gameObject.AddComponent<UIScrollList>();
		list.purchaseTemplate = new GameObject("purchase", true);
		list.purchaseTemplate.AddComponent<SpriteText>();
		list.purchaseTemplate.AddComponent<ProductPurchaseListItemController>();
		Make<ZombucksController>("zombucksBalance", map.gameObject);
	}

	/// <summary>The panels the lab switches for zombucks and referrals; those its Start leaves alone begin dismissed.</summary>
	static void LabZombucksAndReferrals(LabController lab)
	{
		var map = (MapController)Object.FindObjectOfType(typeof(MapController));
		var root = lab.gameObject;
		lab.transform.parent = map.transform;
		lab.summonZombucks = Sync(root, new[] { map.zombucksPanel });
		lab.zombucksBalance = map.transform.Find("zombucksBalance").gameObject;

		var referrals = Panel("referrals", root);
		lab.codeLabel = Text("referralCode", referrals.gameObject);
		lab.loginToReferrals = Sync(root, new[] { referrals }, lab.loginToMainMenu.toBringIn);
		lab.referralsRootButton = Panel("referralsButton", root);
		lab.referralsEnterCodeButton = Panel("enterCodeButton", root);

		var enterCode = Panel("enterCode", root);
		lab.referralCodeField = Make<UITextField>("referralCodeField", enterCode.gameObject);
		lab.enterCodeCaret = Panel("enterCodeCaret", enterCode.gameObject);
		lab.referralsEnterCodePanel = Sync(root, new[] { enterCode });
		var friends = Panel("referFriends", root);
		lab.referralsReferFriendsPanel = Sync(root, new[] { friends });
		lab.launchTwitterButton = Panel("twitterButton", root);
		Make<ProductPurchaseListItemController>("tweet", lab.launchTwitterButton.gameObject).productId = ZombucksDenomination.TWEET_REQUEST_PRODUCT_IDENTIFIER;
		enterCode.Dismiss();
		friends.Dismiss();
		lab.launchTwitterButton.Dismiss();
	}
}
