/*
 * Reacts to bullet hits on scenery by spraying particles along the reflected direction and playing
 * a random clip from clips. Start wraps the assigned ParticleSystem and caches the AudioSource, so
 * kineticDamage relies on Start having run.
 */
using UnityEngine;
using Game;
[RequireComponent (typeof(AudioSource))]
class UnitySceneryBulletReactor : UnityKineticDamageComponent {
    public UnitySceneryBulletReactor() { }

    private IParticleEmitter iEmitter;
    private AudioSource source;
    public ParticleSystem emitter;
    public AudioClip[] clips;

    public void Start() {
        this.iEmitter = new UnityParticleEmitter (emitter);
        this.source = GetComponent<AudioSource>();
        this.source.volume = 0.2f;
    }

    public override void kineticDamage(Vector3 location, Vector3 incidentDirection, Vector3 normal, float amount) {
        // Incoming (0,-1,0) against normal (0,1,0) reflects to (0,1,0); the emitter is
        // system-based, so only this direction is used, not the velocity or count.
        Vector3 newDirection = Vector3.Reflect(incidentDirection, normal);
        this.iEmitter.emit(location, newDirection * 5, new Vector3(0, 0, 3), 10);
        if (this.clips.Length > 0) {
            source.PlayOneShot(clips[MyMath.randomInExclusiveRange(0,this.clips.Length)]);
        }
    }
}
