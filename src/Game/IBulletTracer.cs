/*
 * Draws a bullet tracer between a shot's origin and its end point.
 */
using UnityEngine;

namespace Game {
	public interface IBulletTracer {
		void render(Vector3 origin, Vector3 endPoint);
	}
}
