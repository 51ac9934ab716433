/*
 * Creates a packed sprite of the given SpriteType under a parent game object.
 */
using Testable;

namespace Game {
	public interface IPackedSpriteFactory {
		IPackedSprite create(IGameObject parent, SpriteType sprite);
	}
}
