/*
 * Generic supplier that returns a value of type T on each get call.
 */
namespace Game {
	public interface IProvider<T> {
		T get();
	}
}
