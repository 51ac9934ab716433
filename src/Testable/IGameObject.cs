using UnityEngine;

namespace Testable {
	/// <summary>
	/// A game object as the testable components see it: its transform, state, and the components
	/// added to it.
	/// </summary>
	public interface IGameObject {
		ITransform Transform { get; }
		string name { set; }
		int layer { set; }
		bool active { set; }
		bool destroyed { get; }
		void Destroy();
		void setActiveRecursively(bool active);
		/// <summary>
		/// Called by each TestableComponent as it is built, so the object can drive and find it.
		/// </summary>
		void addComponent(TestableComponent component);
		T getComponent<T>();
	}

	public interface ITransform {
		Vector3 Position { get; set; }
		Vector3 Forward { get; }
		Vector3 Up { get; }
		Quaternion Rotation { get; set; }
		Vector3 TransformDirection(Vector3 direction);
		void Translate(Vector3 translation);
		void LookAt(Vector3 target);
	}
}
