/*
 * Generic callback that takes one argument of type T and returns nothing.
 */
namespace Game {
	public interface ICallable<T> {
		void call(T param);
	}
}
