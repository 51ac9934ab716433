/*
 * Holds one inventory item's configuration, set once through the constructor and exposed through
 * properties with private setters. The weaponParameters array is stored by reference, so its
 * elements can still be changed through that array.
 */
using Game;
public class UnityInventoryEntry
{
    #region public properties

    public InventoryItem item { get; private set; }
    public string displayName { get; private set; }
    public string displayDescription { get; private set; }
    public int researchCostInZombucks { get; private set; }
    public bool isEquipment { get; private set; }
    public WeaponParameter[] weaponParameters { get; private set; }
    public int upgradeCostExponentBase { get; private set; }
    public bool immediatelyAvailable { get; private set; }
    public bool noPurchaseNecessary {get; private set;}
    public int sortOrder { get; private set; }

    #endregion

    /// <summary>
    /// Arguments are positional, and several share the types bool or int. Swapping them at the call
    /// site in UnityInventoryDatabase would compile but assign the wrong fields.
    /// </summary>
    public UnityInventoryEntry(InventoryItem item, string displayName, string displayDescription, int researchCostInZombucks, bool isEquipment,
        WeaponParameter[] weaponParams, int upgradeCostExponentBase, bool immediatelyAvailable, bool noPurchaseNecessary,
        int sortOrder
        )
    {
        this.item = item;
        this.displayName = displayName;
        this.displayDescription = displayDescription;
        this.researchCostInZombucks = researchCostInZombucks;
        this.isEquipment = isEquipment;

        // The caller's array is stored as is, not copied.
        this.weaponParameters = weaponParams;
        this.upgradeCostExponentBase = upgradeCostExponentBase;
        this.immediatelyAvailable = immediatelyAvailable;
        this.noPurchaseNecessary = noPurchaseNecessary;
        this.sortOrder = sortOrder;
    }
}
