/*
 * Adapts either a ParticleSystem or a legacy ParticleEmitter to IParticleEmitter, depending on
 * which constructor ran. emit moves and aims the system and plays it, ignoring randomVelocity and
 * number. With only an emitter, it sets the velocities and emits the given count instead. Play,
 * setDirection and setLocation touch only the system, so they need a system-based instance.
 * drawTracer draws only when built with a UnityBulletTracer.
 */
using Game;
using UnityEngine;
using System;
class UnityParticleEmitter : IParticleEmitter {
    private ParticleEmitter emitter;

    private ParticleSystem system;

    private UnityBulletTracer bulletRenderer;

        public UnityParticleEmitter(ParticleSystem system) {
            this.system = system;
        }

        public UnityParticleEmitter(ParticleSystem system, UnityBulletTracer renderer) {
            this.system = system;
            this.bulletRenderer = renderer;
        }

        public UnityParticleEmitter(ParticleEmitter emitter) {
            this.emitter = emitter;
        }

        public void emit(Vector3 location, Vector3 direction, Vector3 randomVelocity, int number ) {
            if (this.system != null) {
                this. system.transform.position = location;
                this.system.transform.forward = direction;
                this.system.Play ();
            } else {
                emitter.transform.position = location;
                emitter.worldVelocity=direction;
                emitter.rndVelocity = randomVelocity;
                emitter.Emit (number);
            }
        }

        public void Play() {
            this.system.Play ();
        }

        public void setDirection(Vector3 direction) {
            // Atan2(x, z) gives the yaw in radians from +z toward +x; direction (1,0,0) gives π/2.
            this.system.startRotation = (float)Math.Atan2 (direction.x, direction.z);
        }

        public void drawTracer(Vector3 start, Vector3 end) {
            if (this.bulletRenderer != null) {
                this.bulletRenderer.render (start, end);
            }
        }

        public void setLocation(Vector3 location) {
            this.system.transform.position = location;
        }

        public void spawnBloodCloud(Vector3 location, Vector3 incidentDirection, int count) {
            // The incident direction becomes the emit velocity on the emitter path, with no random
            // spread.
            this.emit(location, incidentDirection, Vector3.zero, count);
        }

        public void spawnBloodBulletTrail(Vector3 location, Vector3 direction) {
            this.emit(location, direction, Vector3.zero, 1);
        }
    }
