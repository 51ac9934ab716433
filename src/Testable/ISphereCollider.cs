/*
 * Sphere collider settings that a component can size, offset and switch off.
 */
using UnityEngine;

namespace Testable {
	public interface ISphereCollider {
		float radius { get; set; }
		Vector3 center { set; }
		bool enabled { set; }
	}
}
