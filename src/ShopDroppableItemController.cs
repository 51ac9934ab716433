/*
 * Fills a shop list item for one consumable with its name, icon and price, then updates the stock
 * gauge and tint from the player's inventory and funds every frame. Initialise must run before the
 * first Update, which reads the fields it sets.
 */
using System;
using UnityEngine;
using Ninject;
using Game;

class ShopDroppableItemController : MonoBehaviour
{

    ListItemController listItem;
    Game.DroppableItem droppable;
    Game.ConsumableType consumable;
    Player player;
    Game.Consumable instance;
    int cost;


    public void Initialise(ListItemController listItem, Game.DroppableItem droppable, Game.ConsumableType consumable)
    {
        this.listItem = listItem;
        this.droppable = droppable;
        this.consumable = consumable;

        player = UnityInjector.get().Get<Player>();
        instance = player.soldier.getInventory().Consumables.GetConsumable(consumable);

        UnityInventoryDatabase db = UnityInventoryDatabase.getInstance();

        listItem.item = droppable.ToString();
        cost = db.getConsumable(consumable).cost;
        listItem.price.Text = String.Format("${0}", cost);
        listItem.icon.PlayAnim(droppable.ToString());
        String name = UnityInventoryDatabase.getInstance().get(droppable.ToString()).displayName;
        listItem.title.Text = name;

    }

    public void Update()
    {

        // The gauge hides at zero stock; otherwise it shows stock over maxCapacity, so 3 of 10
        // gives 0.3.
        listItem.ammoGauge.Hide(instance.GetStock() == 0);
        listItem.ammoGauge.Value = (float)instance.GetStock() / (float)instance.details.maxCapacity;
        // The tint is hidden only when the player can afford the item and still has room to hold
        // more.
        listItem.tinter.Hide(cost <= player.Funds && instance.HasSpareCapacity());

        listItem.background.PlayAnim("Affordable");

    }

}
