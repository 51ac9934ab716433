/*
 * Exposes frame delta time, as both a method and a property, plus the time since startup.
 */
namespace Game {

	public interface ITimer {
		
		float getDeltaTime ();

		float DeltaTime { get; }

		float realtimeSinceStartup { get; }
	}

}
