/*
 * Tracks counted stock of items such as ammo. Each kind is capped by a maximum from its details
 * and can be marked infinite. ConsumableRegistry hands out one shared Consumable per type, built
 * lazily from the inventory database, so every caller asking for a type sees the same stock.
 */
using System;
namespace Game {

    public class Consumable {
	
	    public ConsumableDetails details {get;private set;}
	
	    /// <summary>
	    /// Copies only the infinite flag, so stock starts at zero rather than at details.quantity.
	    /// </summary>
	    public Consumable(ConsumableDetails details) {
		    this.details = details;
		    this.infinite = details.infinite;
	    }

        /// <summary>
        /// Leaves details unset, so HasSpareCapacity and Credit, which read details.maxCapacity,
        /// need an object built with the other constructor.
        /// </summary>
        public Consumable(int initialQuantity) {
            this.quantity = initialQuantity;
        }

        private int quantity = 0;
        private bool infinite = false;

        public bool Infinite {
            get { return infinite; }
            set { infinite = value; }
        }

        public bool HasSpareCapacity() {
            return quantity < details.maxCapacity;
        }

        public bool CanConsume() {
            return quantity > 0 || infinite;
        }

        /// <summary>
        /// Adds the amount and then clamps to the maximum; stock 8, maximum 10 and a credit of 5
        /// give 10.
        /// </summary>
        public void Credit(int amount) {
            quantity += amount;
            quantity = Math.Min(quantity, details.maxCapacity);
        }

        public int GetStock() {
            return quantity;
        }

        /// <summary>
        /// An infinite consumable always succeeds and never lowers the count. Otherwise one unit is
        /// taken, and an empty stock returns false without any change.
        /// </summary>
        public bool TryConsume() {
            if (infinite) {
                return true;
            }
            if (quantity > 0) {
                --quantity;                
                return true;
            } else {
                return false;
            }
        }
    }

    public class ConsumableDetails {

        public ConsumableDetails(int cost, int quantity, int maxCapacity, bool infinite) {
            this.cost = cost;
            this.quantity = quantity;
            this.maxCapacity = maxCapacity;
            this.infinite = infinite;
        }

	    public int cost { get; private set;}
	    public int quantity { get; private set; }
        public int maxCapacity { get; private set; }
        public bool infinite { get; private set; }
    }
	
	public class ConsumableRegistry {
        private UnityInventoryDatabase db;
        /// <summary>
        /// Sized by the number of ConsumableType values and indexed by the value cast to int, so
        /// the types must number from zero without gaps.
        /// </summary>
        private Consumable[] consumables = new Consumable[Enum.GetValues(typeof(ConsumableType)).Length];

        public ConsumableRegistry(UnityInventoryDatabase db) {
            this.db = db;
        }

        public Consumable GetConsumable(ConsumableType type) {
            if (consumables[(int)type] == null) {
                consumables[(int)type] = new Consumable(db.getConsumable(type));
            }
            return consumables[(int)type];
        }
	}

    public class EquipmentFactory {
        public EquipmentFactory() {

        }
    }
}
