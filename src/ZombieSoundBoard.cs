/*
 * Loads each zombie clip once at construction through the resource loader and exposes the clips as
 * arrays grouped by purpose. Zombie hands these arrays to playRandom: attack clips from onSwipe
 * and on entering LUNGING, pain or impact clips on each hit, and death clips on entering DYING.
 */
using Testable;
using UnityEngine;

[AddComponentMenu("Fenmerex/Component/ZombieSoundBoard")]
[RequireComponent(typeof(AudioSource))]
public class ZombieSoundBoard {

	public ZombieSoundBoard(IResourceLoader loader) {
		attackSounds = new AudioClip[] {
			loader.loadClip("sound/zombie/sound_zombie_attack_2"),
			loader.loadClip("sound/zombie/sound_zombie_attack_3")
		};

		painSounds = new AudioClip[] {
			loader.loadClip("sound/zombie/sound_zombie_pain"),
			loader.loadClip("sound/zombie/sound_zombie_pain_1"),
			loader.loadClip("sound/zombie/sound_zombie_pain_2")
		};

		// Eight impact variants are loaded; kineticDamage picks from these whenever it doesn't
		// pick a pain sound.
		impactSounds = new AudioClip[] {
			loader.loadClip("sound/zombie/Zombie Bullet Impact 1"),
			loader.loadClip("sound/zombie/Zombie Bullet Impact 2"),
			loader.loadClip("sound/zombie/Zombie Bullet Impact 3"),
			loader.loadClip("sound/zombie/Zombie Bullet Impact 4"),
			loader.loadClip("sound/zombie/Zombie Bullet Impact 5"),
			loader.loadClip("sound/zombie/Zombie Bullet Impact 6"),
			loader.loadClip("sound/zombie/Zombie Bullet Impact 7"),
			loader.loadClip("sound/zombie/Zombie Bullet Impact 8")
		};

		swipeSounds = new AudioClip[] {
			loader.loadClip("sound/zombie/sound_zombie_swipe_1"),
			loader.loadClip("sound/zombie/sound_zombie_swipe_2")
		};

		dieSounds = new AudioClip[] {
			loader.loadClip("sound/zombie/sound_zombie_die_1"),
			loader.loadClip("sound/zombie/sound_zombie_die_2")
		};
	}

	/// <summary>
	/// The setters are private, so the arrays are assigned only in the constructor.
	/// </summary>
	public AudioClip[] attackSounds { get; private set; }
	public AudioClip[] painSounds { get; private set; }
	public AudioClip[] impactSounds { get; private set; }
	public AudioClip[] swipeSounds { get; private set; }
	public AudioClip[] dieSounds { get; private set; }
}
