/*
 * Drives a shop list item for one weapon. If the player owns the weapon, the item shows ammo stock
 * and ammo price; otherwise it shows the weapon's buy price and icon, with a tint whenever funds
 * fall short. Initialise supplies the weapon and list item and draws the first state, and after
 * that the item redraws on inventory selection and shop entry events. Start and Initialise both
 * register for these events, guarded by a flag so the handlers are added once.
 */
using System;
using UnityEngine;

using Ninject;

using Game;

[RequireComponent(typeof(ListItemController))]
class ShopItemController : MonoBehaviour
{
    private Player m_player;
    /// <summary>
    /// Resolved from the injector on first use and cached.
    /// </summary>
    private Player player
    {
        get
        {
            if (m_player == null)
            {
                m_player = UnityInjector.get().Get<Player>();
            }
            return m_player;
        }
    }

    private Weapon weapon;
    private ListItemController listItem;
    private UnityInventoryDatabase db;

    private bool registered = false;

    public void Start()
    {
        db = UnityInventoryDatabase.getInstance();
        tryEventRegistration();
    }

    public void OnDestroy()
    {
        EventManager.scopedInstance().OnInventoryItemSelected -= Refresh;
        EventManager.OnPlayerEnterShop -= onShop;
    }

    public void Initialise(ListItemController listItem, Weapon weapon)
    {
        this.weapon = weapon;
        this.listItem = listItem;
        this.db = UnityInventoryDatabase.getInstance();

        listItem.ammoGauge.Hide(true);
        listItem.title.Text = UnityInventoryDatabase.getInstance().get(weapon.ToString()).displayName;
        Refresh(String.Empty);

        tryEventRegistration();

    }

    private void tryEventRegistration()
    {
        if (!registered)
        {
            EventManager.scopedInstance().OnInventoryItemSelected += Refresh;
            EventManager.OnPlayerEnterShop += onShop;
            registered = true;
        }
    }

    void onShop()
    {
        Refresh(String.Empty);
    }

    void Refresh(String tappedItem)
    {
        // Skips redraws while the object is destroyed or inactive.
        if (!gameObject || !gameObject.active)
        {
            return;
        }


        listItem.background.PlayAnim("Affordable");

        if (player.soldier.getInventory().hasWeapon(weapon))
        {
            ConsumableType consumable = GunConfigurationManager.getSoldierInstance().get(weapon).getConsumable();
            ConsumableDetails details = db.getConsumable(consumable);

            listItem.ammoGauge.Hide(false);
            // Example: 15 rounds in stock with maxCapacity 60 gives 0.25.
            listItem.ammoGauge.Value = (float)player.soldier.getInventory().Consumables.GetConsumable(consumable).GetStock() / (float)details.maxCapacity;
            listItem.price.Text = String.Format("AMMO - ${0}", details.cost);
            // The tint hides when funds cover the cost, so funds of 100 against a cost of 120
            // leave the item tinted.
            listItem.tinter.Hide(player.Funds >= details.cost);
        }
        else
        {
            int cost = GunConfigurationManager.getSoldierInstance().get(weapon).getCost();

            listItem.price.Text = String.Format("BUY - ${0}", cost);
            listItem.icon.PlayAnim(weapon.ToString());
            listItem.tinter.Hide(player.Funds >= cost);
        }

    }



}
