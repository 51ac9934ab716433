/*
 * Reads the "config/inventory" XML document once at construction and builds two lookup tables:
 * consumable details keyed by ConsumableType, and inventory entries keyed by the item's enum name.
 * Values are read through XPath and explicit XElement casts, so malformed config fails during
 * construction. getInstance resolves the object through the injector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Ninject;
using System.Xml.Linq;
using System.Xml.XPath;

public class UnityInventoryDatabase
{
    XDocument doc;
    private Dictionary<string, UnityInventoryEntry> map = new Dictionary<string, UnityInventoryEntry>();
    private Dictionary<ConsumableType, ConsumableDetails> consumableMap = new Dictionary<ConsumableType, ConsumableDetails>();

    public UnityInventoryDatabase(ConfigManager loader)
	{
        this.doc = loader.loadDoc("config/inventory");

        loadConsumables();
        loadInventory();
	}


    private void loadConsumables()
    {
        var nodes = this.doc.XPathSelectElements("inventory/consumables/consumable");

        foreach (var node in nodes)
        {
            // Enum.Parse is case-sensitive and throws when the id attribute names no
            // ConsumableType.
            ConsumableType id = (ConsumableType) Enum.Parse(typeof(ConsumableType), (string) node.Attribute("id"));
            // The explicit int and bool casts throw if the element is missing or its text cannot
            // be converted.
            int cost = (int) node.XPathSelectElement("cost");
            int quantity = (int)node.XPathSelectElement("quantity");
            int capacity = (int)node.XPathSelectElement("capacity");
            bool infinite = (bool) node.XPathSelectElement("infinite");

            // Indexer assignment means a repeated id replaces the earlier entry, so the last one
            // in the document wins.
            this.consumableMap[id] = new ConsumableDetails(cost, quantity, capacity, infinite);
        }
    }

    private void loadInventory()
    {
        var nodes = this.doc.XPathSelectElements("inventory/items/item");

        foreach (var node in nodes)
        {
            // Weapon Params
            var weaponParams = node.XPathSelectElements("WeaponParameters/parameter").Select((e) =>
            {
                return (WeaponParameter)Enum.Parse(typeof(WeaponParameter), (string)e);
            }).ToArray();

            InventoryItem id = (InventoryItem) Enum.Parse(typeof(InventoryItem), (string)node.Attribute("id"));

            // String casts yield null for a missing element instead of throwing.
            var displayName = (string)node.XPathSelectElement("displayName");
            var displayDescription = (string)node.XPathSelectElement("displayDescription");
            var researchCostInZombucks = (int)node.XPathSelectElement("researchCostInZombucks");
            var isEquipment = (bool)node.XPathSelectElement("isEquipment");
            var upgradeCostExponentBase = (int)node.XPathSelectElement("upgradeCostExponentBase");
            var immediatelyAvailable = (bool)node.XPathSelectElement("immediatelyAvailable");
            var noPurchaseNecessary = (bool)node.XPathSelectElement("noPurchaseNecessary");
            var sortOrder = (int)node.XPathSelectElement("sortOrder");

            var entry = new UnityInventoryEntry(id, displayName, displayDescription, researchCostInZombucks, isEquipment,
                weaponParams, upgradeCostExponentBase, immediatelyAvailable, noPurchaseNecessary,
                sortOrder
            );

            // Keying by the enum name lets get(string) and get(InventoryItem) share one table.
            this.map[id.ToString()] = entry;
        }
    }

    public ConsumableDetails getConsumable(ConsumableType consumable)
    {
        // The dictionary indexer throws KeyNotFoundException for a consumable absent from the
        // config.
        return this.consumableMap[consumable];
    }

    public UnityInventoryEntry get(string item)
    {
        // Lookup requires the exact, case-sensitive enum name.
        return this.map[item];
    }

    public UnityInventoryEntry get(InventoryItem item)
    {
        return this.get(item.ToString());
    }

    public static UnityInventoryDatabase getInstance()
    {
        // Whether the same instance comes back on each call depends on how the injector binds this
        // type.
        return UnityInjector.get().Get<UnityInventoryDatabase>();
    }
}
