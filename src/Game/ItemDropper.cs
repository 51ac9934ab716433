/*
 * Lets a soldier drop an item for as long as its consumable stock lasts.
 */
namespace Game {
    public class ItemDropper : IDroppableItem {
        private DroppableItem item;
        private Consumable consumable;

        public ItemDropper(DroppableItem item, Consumable consumable, SoldierItemDropper factory) {
            this.item = item;
            this.consumable = consumable;
            this.factory = factory;
        }

        public SoldierItemDropper factory {get;private set;}

        public int getAmmo() {
            return consumable.GetStock();
        }

        public DroppableItem getItem() {
            return item;
        }
                
        public bool canDrop() {
            return consumable.CanConsume();
        }
        
        /// <summary>
        /// Takes one unit first and asks the factory to drop the item only if that succeeds, so an
        /// empty stock drops nothing. An infinite stock drops without using anything up.
        /// </summary>
        public void onDrop() {
            if (consumable.TryConsume()) {
                factory.drop(item);
            }
        }
    }
}
