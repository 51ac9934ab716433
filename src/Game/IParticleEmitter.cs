/*
 * Particle effects contract: raw emission with a random velocity per call, blood effects, setters
 * for location and direction, playback, and tracer lines.
 */
using UnityEngine;

namespace Game {
	public interface IParticleEmitter {
		void emit(Vector3 location, Vector3 direction, Vector3 randomVelocity, int number);
		
		void Play();
		
		void spawnBloodCloud(Vector3 location, Vector3 incidentDirection, int count);

		void spawnBloodBulletTrail(Vector3 location, Vector3 direction);

		void setLocation(Vector3 location);

		void setDirection(Vector3 direction);

		void drawTracer(Vector3 start, Vector3 end);
	}
}
