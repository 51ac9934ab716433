using UnityEngine;
using Game;

/// <summary>
/// Lab list row for one inventory item: shows its name, icon and research cost, and shows it as
/// available once researched or when it needs no purchase.
/// </summary>
[RequireComponent(typeof(ListItemController))]
class LaboratoryItemController : MonoBehaviour
{
    private ListItemController listItem;

    public void OnDestroy()
    {
        EventManager.OnWeaponResearched -= Refresh;
    }

    public void Initialise(ListItemController listItem, string item)
    {
        this.listItem = listItem;
        // Selecting the row sends this name to the lab; the row is named after it too.
        listItem.item = item;
        listItem.name = item;

        UnityInventoryEntry entry = UnityInventoryDatabase.getInstance().get(item);
        listItem.title.Text = entry.displayName;
        listItem.price.Text = string.Format("{0}", entry.researchCostInZombucks);
        listItem.icon.PlayAnim(item);
        listItem.ammoGauge.Hide(true);

        Refresh(item);
        EventManager.OnWeaponResearched += Refresh;
    }

    void Refresh(string researched)
    {
        if (ResearchLab.unityInstance().getWeaponResearch(listItem.item).Unlocked
            || UnityInventoryDatabase.getInstance().get(listItem.item).noPurchaseNecessary)
        {
            listItem.showAsAvailable();
        }
        else
        {
            listItem.showAsUnavailable();
        }
    }
}
