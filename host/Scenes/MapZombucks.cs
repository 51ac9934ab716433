using Game;
using UnityEngine;

/// <summary>
/// The map scene's zombucks part: the billing manager, the purchase panel with its list of packs
/// (each row made from the purchase template) and the balance text.
/// </summary>
static partial class Scenes
{
	static void Zombucks()
	{
		Make<BillingManager>("Billing");
		var panel = Make<UIPanel>("zombucks");
		panel.deactivateAllOnDismiss = true;
		var list = Make<ZombucksPurchaseListController>("zombucksList", panel.gameObject);
		list.gameObject.AddComponent<UIScrollList>();
		list.purchaseTemplate = new GameObject("purchase", true);
		list.purchaseTemplate.AddComponent<SpriteText>();
		list.purchaseTemplate.AddComponent<ProductPurchaseListItemController>();
		Make<ZombucksController>("balance");
	}
}
