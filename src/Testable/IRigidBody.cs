using UnityEngine;

namespace Testable {
	public interface IRigidBody {
		Vector3 Position { get; }
		Vector3 Forward { get; }
		Quaternion Rotation { set; }
		RigidbodyConstraints constraints { set; }
		float drag { set; }
		float mass { set; }
		bool useGravity { set; }
		/// <summary>
		/// A disabled body is no longer moved by forces.
		/// </summary>
		bool enabled { set; }
		void AddForce(Vector3 force);
	}
}
