/*
 * Plays game sounds through the AudioSource on the same object by turning Sound enum values into
 * AudioClips assigned in the inspector. Start copies each public clip field into an array indexed
 * by the Sound value, and every enum-based play method reads that array, so those methods depend
 * on Start having run. Callers can play one sound, a random pick from a list, a random pick
 * throttled per sound, or a clip looped on the source. Other code reaches the instance through
 * getInstance, which finds it by tag.
 */
using System;
using UnityEngine;
using Game;


//Repacks a the AudioSource as a Game.ISoundSystem
[RequireComponent (typeof (AudioSource))]
class UnitySoundSystem : MonoBehaviour, ISoundSystem
{
	//Audio handling state, these are inited in start
	private AudioSource source;
	//As a Monobehaviour, these will be available for designers / artists / non code ppl to drag in and set in the relevent script
	//Essentially this casts the contents of Game.Sound to a set of unity AudioClips
	public AudioClip ALARM_BEEP;
	/// <summary>
	/// Each public clip here is copied in Start into the slot of the Sound value with the same
	/// name, and a field left empty in the inspector leaves that slot null.
	/// </summary>
	public AudioClip ASSAULT_RIFLE;
	public AudioClip BAG;
	public AudioClip BEEP;
	public AudioClip BULLET_METAL;
	public AudioClip BULLET_SCENERY_1;
	public AudioClip BULLET_SCENERY_2;
	public AudioClip CASH_REGISTER;
	public AudioClip FLESH_1;
	public AudioClip FLESH_2;
	public AudioClip GARAND;
	public AudioClip HAMMER_1;
	public AudioClip HAMMER_2;
	public AudioClip HAMMER_3;
	public AudioClip HANDGUN;
	public AudioClip HUMAN_PAIN_1;
	public AudioClip HUMAN_PAIN_2;
	public AudioClip LEFT_FOOTSTEP;
	public AudioClip MAGNUM;
	public AudioClip MP5;
	public AudioClip RIGHT_FOOTSTEP;
	public AudioClip ROUND_END;
	public AudioClip ROUND_START;
	public AudioClip RPG;
	public AudioClip SCREAM;
	public AudioClip SHOTGUN;
	public AudioClip SMALL_EXPLOSION;
	public AudioClip SMG_SHOT;
	public AudioClip SWIPE;
	public AudioClip SWITCH;
	public AudioClip TURRET;
	public AudioClip UMP;
	public AudioClip WEAPON_DRAW;
	public AudioClip WEAPON_HOLSTER;
	public AudioClip WOOD_SPLINTER_1;
	public AudioClip WOOD_SPLINTER_2;
	public AudioClip ZOMBIE_AMBIENT_1;
	public AudioClip ZOMBIE_AMBIENT_2;
	public AudioClip ZOMBIE_AMBIENT_3;
	public AudioClip ZOMBIE_AMBIENT_4;
	public AudioClip ZOMBIE_AMBIENT_5;
	public AudioClip ZOMBIE_ATTACK_1;
	public AudioClip ZOMBIE_ATTACK_2;
	public AudioClip ZOMBIE_DIE_1;
	public AudioClip ZOMBIE_DIE_2;
	public AudioClip ZOMBIE_PAIN;
	public AudioClip ZOMBIE_PAIN_1;
	public AudioClip ZOMBIE_PAIN_2;
	public AudioClip ZOMBIE_SWIPE_1;
	public AudioClip ZOMBIE_SWIPE_2;
	public AudioClip STAB_TWIST_KNIFE;
	public AudioClip METAL_IMPACT;
	public AudioClip GAME_OVER_WIN;
	public AudioClip GAME_OVER_LOSE_1;
	public AudioClip GAME_OVER_LOSE_2;
	public AudioClip ZOMBIE_EATING;
	public AudioClip GAME_PAUSE;
	public AudioClip GAME_RESUME;
	public AudioClip ITEM_RESEARCHED;
	public AudioClip MEDIUM_EXPLOSION;
	public AudioClip BARRICADE_COLLAPSE_1;
	public AudioClip BARRICADE_COLLAPSE_2;
	public AudioClip BARRICADE_COLLAPSE_3;
	public AudioClip BARRICADE_HEAL;
	public AudioClip ZOMBIE_BULLET_1;
	public AudioClip ZOMBIE_BULLET_2;
	public AudioClip ZOMBIE_BULLET_3;
	public AudioClip ZOMBIE_BULLET_4;
	public AudioClip ZOMBIE_BULLET_5;
	public AudioClip ZOMBIE_BULLET_6;
	public AudioClip ZOMBIE_BULLET_7;
	public AudioClip ZOMBIE_BULLET_8;
	public AudioClip SHOTGUN_TURRET_FIRE;
	public AudioClip TURRET_DEPLOY;
	public AudioClip TURRET_TARGET_ACQUIRED;
	public AudioClip WEAPON_PICKUP;
	public AudioClip TURRET_BUILT;
	public AudioClip SHOP_OPENED;

	/// <summary>
	/// Indexed by (int)Sound and sized to the number of Sound values, this array stays null until
	/// Start runs.
	/// </summary>
	private AudioClip[] clips;

	//Guarding state - play with caution for SmoothMovement and similar stuff
	private float[] timestamps = new float[Enum.GetValues(typeof(Sound)).Length]; //timestamps of each sound type
	/// <summary>
	/// This is the minimum gap in seconds between two guarded plays of the same Sound, so the 0.1
	/// default allows at most about ten per second.
	/// </summary>
	public float guardedRepeatDelay = 0.1f;

	/// <summary>
	/// Only the two playSound overloads, and the methods routed through them, check this flag.
	/// loopSound and both playRandomSoundInRange overloads play regardless of it.
	/// </summary>
	public bool enabled = true;

	/// <summary>
	/// Unity runs Start before the first frame, so any play call made earlier finds source and
	/// clips still null.
	/// </summary>
	public void Start()
	{
		source = GetComponent<AudioSource>();

		// The slots are filled by casting each enum value to int, which assumes Sound values run
		// from 0 to count minus 1, and any Sound not assigned below keeps a null clip.
		clips = new AudioClip[Enum.GetValues(typeof(Sound)).Length];

		//Initing the clip mapping
		//That's the same order as in the Enum Sound
		clips[(int)Sound.ALARM_BEEP] = ALARM_BEEP;
		clips[(int)Sound.ASSAULT_RIFLE] = ASSAULT_RIFLE;
		clips[(int)Sound.BAG] = BAG;
		clips[(int)Sound.BEEP] = BEEP;
		clips[(int)Sound.BULLET_METAL] = BULLET_METAL;
		clips[(int)Sound.BULLET_SCENERY_1] = BULLET_SCENERY_1;
		clips[(int)Sound.BULLET_SCENERY_2] = BULLET_SCENERY_2;
		clips[(int)Sound.CASH_REGISTER] = CASH_REGISTER;
		clips[(int)Sound.FLESH_1] = FLESH_1;
		clips[(int)Sound.FLESH_2] = FLESH_2;
		clips[(int)Sound.GARAND] = GARAND;
		clips[(int)Sound.HAMMER_1] = HAMMER_1;
		clips[(int)Sound.HAMMER_2] = HAMMER_2;
		clips[(int)Sound.HAMMER_3] = HAMMER_3;
		clips[(int)Sound.HANDGUN] = HANDGUN;
		clips[(int)Sound.HUMAN_PAIN_1] = HUMAN_PAIN_1;
		clips[(int)Sound.HUMAN_PAIN_2] = HUMAN_PAIN_2;
		clips[(int)Sound.LEFT_FOOTSTEP] = LEFT_FOOTSTEP;
		clips[(int)Sound.MAGNUM] = MAGNUM;
		clips[(int)Sound.MP5] = MP5;
		clips[(int)Sound.RIGHT_FOOTSTEP] = RIGHT_FOOTSTEP;
		clips[(int)Sound.ROUND_END] = ROUND_END;
		clips[(int)Sound.ROUND_START] = ROUND_START;
		clips[(int)Sound.RPG] = RPG;
		clips[(int)Sound.SCREAM] = SCREAM;
		clips[(int)Sound.SHOTGUN] = SHOTGUN;
		clips[(int)Sound.SMALL_EXPLOSION] = SMALL_EXPLOSION;
		clips[(int)Sound.SMG_SHOT] = SMG_SHOT;
		clips[(int)Sound.SWIPE] = SWIPE;
		clips[(int)Sound.SWITCH] = SWITCH;
		clips[(int)Sound.TURRET] = TURRET;
		clips[(int)Sound.UMP] = UMP;
		clips[(int)Sound.WEAPON_DRAW] = WEAPON_DRAW;
		clips[(int)Sound.WEAPON_HOLSTER] = WEAPON_HOLSTER;
		clips[(int)Sound.WOOD_SPLINTER_1] = WOOD_SPLINTER_1;
		clips[(int)Sound.WOOD_SPLINTER_2] = WOOD_SPLINTER_2;
		clips[(int)Sound.ZOMBIE_AMBIENT_1] = ZOMBIE_AMBIENT_1;
		clips[(int)Sound.ZOMBIE_AMBIENT_2] = ZOMBIE_AMBIENT_2;
		clips[(int)Sound.ZOMBIE_AMBIENT_3] = ZOMBIE_AMBIENT_3;
		clips[(int)Sound.ZOMBIE_AMBIENT_4] = ZOMBIE_AMBIENT_4;
		clips[(int)Sound.ZOMBIE_AMBIENT_5] = ZOMBIE_AMBIENT_5;
		clips[(int)Sound.ZOMBIE_ATTACK_1] = ZOMBIE_ATTACK_1;
		clips[(int)Sound.ZOMBIE_ATTACK_2] = ZOMBIE_ATTACK_2;
		clips[(int)Sound.ZOMBIE_DIE_1] = ZOMBIE_DIE_1;
		clips[(int)Sound.ZOMBIE_DIE_2] = ZOMBIE_DIE_2;
		clips[(int)Sound.ZOMBIE_PAIN] = ZOMBIE_PAIN;
		clips[(int)Sound.ZOMBIE_PAIN_1] = ZOMBIE_PAIN_1;
		clips[(int)Sound.ZOMBIE_PAIN_2] = ZOMBIE_PAIN_2;
		clips[(int)Sound.ZOMBIE_SWIPE_1] = ZOMBIE_SWIPE_1;
		clips[(int)Sound.ZOMBIE_SWIPE_2] = ZOMBIE_SWIPE_2;
		clips[(int)Sound.STAB_TWIST_KNIFE] = STAB_TWIST_KNIFE;
		clips[(int)Sound.METAL_IMPACT] = METAL_IMPACT;
		clips[(int)Sound.GAME_OVER_WIN] = GAME_OVER_WIN;
		clips[(int)Sound.GAME_OVER_LOSE_1] = GAME_OVER_LOSE_1;
		clips[(int)Sound.GAME_OVER_LOSE_2] = GAME_OVER_LOSE_2;
		clips[(int)Sound.ZOMBIE_EATING] = ZOMBIE_EATING;
		clips[(int)Sound.GAME_PAUSE] = GAME_PAUSE;
		clips[(int)Sound.GAME_RESUME] = GAME_RESUME;
		clips[(int)Sound.ITEM_RESEARCHED] = ITEM_RESEARCHED;
		clips[(int)Sound.MEDIUM_EXPLOSION] = MEDIUM_EXPLOSION;
		clips[(int)Sound.BARRICADE_COLLAPSE_1] = BARRICADE_COLLAPSE_1;
		clips[(int)Sound.BARRICADE_COLLAPSE_2] = BARRICADE_COLLAPSE_2;
		clips[(int)Sound.BARRICADE_COLLAPSE_3] = BARRICADE_COLLAPSE_3;
		clips[(int)Sound.ZOMBIE_BULLET_1] = ZOMBIE_BULLET_1;
		clips[(int)Sound.ZOMBIE_BULLET_2] = ZOMBIE_BULLET_2;
		clips[(int)Sound.ZOMBIE_BULLET_3] = ZOMBIE_BULLET_3;
		clips[(int)Sound.ZOMBIE_BULLET_4] = ZOMBIE_BULLET_4;
		clips[(int)Sound.ZOMBIE_BULLET_5] = ZOMBIE_BULLET_5;
		clips[(int)Sound.ZOMBIE_BULLET_6] = ZOMBIE_BULLET_6;
		clips[(int)Sound.ZOMBIE_BULLET_7] = ZOMBIE_BULLET_7;
		clips[(int)Sound.ZOMBIE_BULLET_8] = ZOMBIE_BULLET_8;
		clips[(int)Sound.BARRICADE_HEAL] = BARRICADE_HEAL;
		clips [(int)Sound.SHOTGUN_TURRET_FIRE] = SHOTGUN_TURRET_FIRE;
		clips [(int)Sound.TURRET_DEPLOY] = TURRET_DEPLOY;
		clips [(int)Sound.TURRET_TARGET_ACQUIRED] = TURRET_TARGET_ACQUIRED;
		clips [(int)Sound.WEAPON_PICKUP] = WEAPON_PICKUP;
		clips [(int)Sound.TURRET_BUILT] = TURRET_BUILT;
		clips [(int)Sound.SHOP_OPENED] = SHOP_OPENED;
	}

	//play random sound for a group - deconfuser for widely varying range of functions that call for this
	public void playRandomSoundInRange(AudioClip[] clips)
	{
		// The parameter named clips hides the field, so the pick comes from the caller's array and
		// not from the enum mapping. This overload ignores enabled.
		AudioClip clip = clips[MyMath.randomInExclusiveRange(0, clips.Length)];
		source.PlayOneShot(clip);
	}

	public void playSound(Sound sound)
	{
		if (enabled){
		// PlayOneShot layers the clip over anything already playing on the source instead of
		// replacing it.
		source.PlayOneShot(clips[(int)sound]);
		}
	}
	
	public void playSound(AudioClip sound)
	{
		if (enabled){
			source.PlayOneShot(sound);
		}
	}
	
	public static ISoundSystem getInstance()
	{
		// Looks up the scene object tagged SOUND and returns its component, so it only works after
		// that object exists in the loaded scene.
		return GameObject.FindGameObjectWithTag("SOUND").GetComponent<UnitySoundSystem>();
	}
	
	
	public void PlayRandomSound(Sound[] sounds)
	{
		// An empty array plays nothing instead of indexing out of range.
		if (sounds.Length > 0)
		{
			playSound(sounds[MyMath.randomInExclusiveRange(0, sounds.Length)]);
		}
	}
	
	public void PlayRandomSoundGuarded(Sound[] sounds)
	{
		if (sounds.Length > 0)
		{
			// The sound is picked first and authorised afterwards. If the pick is still inside its
			// delay window, nothing plays, even when another entry in the array would have been
			// allowed.
			Sound sound = sounds[MyMath.randomInExclusiveRange(0, sounds.Length)];
			if (authoriseSound(sound))
			{
				playSound(sound);
			}
		}
	}
	
	/// <summary>
	/// Keeps a timestamp per Sound that starts at 0 and is refreshed only when a play is
	/// authorised. For example, with a 0.1 delay and a last stamp at 2.00, a request at 2.05 is
	/// refused and one at 2.15 passes and stamps 2.15. The check reads Time.fixedTime, while the
	/// stamp stores Time.time.
	/// </summary>
	private bool authoriseSound(Sound sound)
	{
		bool auth = false;
		if (Time.fixedTime - timestamps[(int)(sound)] > guardedRepeatDelay)
		{
			// The stamp is written before playSound checks enabled, so a refused-by-flag play
			// still restarts this sound's delay window.
			timestamps[(int)(sound)] = Time.time;
			auth = true;
		}
		return auth;
	}

	public void loopSound(Sound sound)
	{
		AudioClip clip = clips[(int)sound];
		// Unlike the one-shot methods, this replaces the source's main clip and restarts it, so a
		// second loopSound call swaps out the first loop. One-shot sounds keep playing over it.
		source.loop = true;
		source.clip = clip;
		source.Play();
	}

	public void playRandomSoundInRange(Game.Sound start, Game.Sound end, float volume)
	{
		// The pick uses the numeric values of start and end with both ends included. The wanted
		// sounds must therefore occupy consecutive Sound values, and start must not exceed end.
		// This overload ignores enabled and plays at the given volume.
		AudioClip clip = clips[MyMath.randomInInclusiveRange((int)start, (int)end)];
		source.PlayOneShot(clip, volume);
	}
};
