/*
 * Droppable item contract: a drop check, a drop callback, an ammo count and its DroppableItem
 * kind.
 */
namespace Game {
	public interface IDroppableItem {
		bool canDrop();
		
		void onDrop();
		
		int getAmmo();
		
		DroppableItem getItem();
	}
}
