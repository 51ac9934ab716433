/*
 * Droppable item kinds, where the final _DOES_NOT_EXIST value stands for no item.
 */
namespace Game {
	public enum DroppableItem {
		CLAYMORE,
		MACHINE_GUN_TURRET,
		SHOTGUN_TURRET,
		RPG_TURRET,
		EXPLOSIVE_MINE,
		_DOES_NOT_EXIST
	}
}
