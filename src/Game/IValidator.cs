/*
 * Generic check that accepts or rejects a value of type T.
 */
namespace Game {
	public interface IValidator<T> {
		bool validate(T condition);
	}
}
