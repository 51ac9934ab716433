/*
 * Single-method contract for an object that can be told to kill itself.
 */
namespace Game {
	interface ISelfDestruct {
		void kill();
	}
}
