/*
 * Single-method contract that accepts a DroppableItem to drop.
 */
namespace Game {
	
	public interface IDroppedItemFactory {
		
		void drop (DroppableItem item);
	}
}
