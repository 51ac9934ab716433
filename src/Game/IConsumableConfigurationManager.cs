/*
 * Maps a consumable type to its details: cost, quantity and capacity.
 */
namespace Game {
	public interface IConsumableConfigurationManager {
		
		IConsumableDetails getDetails (ConsumableType consumable);
	}

}
