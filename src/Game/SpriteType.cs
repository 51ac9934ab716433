/*
 * Two sprite kinds the packed sprite factory can create: soldier and zombie.
 */
namespace Game {
	public enum SpriteType {
		SOLDIER,
		ZOMBIE
	}
}
