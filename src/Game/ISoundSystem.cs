/*
 * Names every sound the game can request and declares the playback contract: single sounds by enum
 * value or clip, looping by enum value, and random picks either from a clip array or from an enum
 * range.
 */
using UnityEngine;

namespace Game {
	/// <summary>
	/// Members are numbered in declaration order, so inserting one shifts all later values;
	/// numbered families such as ZOMBIE_BULLET_1 to ZOMBIE_BULLET_8 sit contiguously, which a
	/// start-to-end range can span.
	/// </summary>
	public enum Sound {
		ALARM_BEEP,
		ASSAULT_RIFLE,
		BAG,
		BEEP,
		BULLET_METAL,
		BULLET_SCENERY_1,
		BULLET_SCENERY_2,
		CASH_REGISTER,
		FLESH_1,
		FLESH_2,
		GARAND,
		HAMMER_1,
		HAMMER_2,
		HAMMER_3,
		HANDGUN,
		HUMAN_PAIN_1,
		HUMAN_PAIN_2,
		LEFT_FOOTSTEP,
		MAGNUM,
		MP5,
		RIGHT_FOOTSTEP,
		ROUND_END,
		ROUND_START,
		RPG,
		SCREAM,
		SHOTGUN,
		SMALL_EXPLOSION,
		SMG_SHOT,
		SWIPE,
		SWITCH,
		TURRET,
		UMP,
		WEAPON_DRAW,
		WEAPON_HOLSTER,
		WOOD_SPLINTER_1,
		WOOD_SPLINTER_2,
		ZOMBIE_AMBIENT_1,
		ZOMBIE_AMBIENT_2,
		ZOMBIE_AMBIENT_3,
		ZOMBIE_AMBIENT_4,
		ZOMBIE_AMBIENT_5,
		ZOMBIE_ATTACK_1,
		ZOMBIE_ATTACK_2,
		ZOMBIE_DIE_1,
		ZOMBIE_DIE_2,
		ZOMBIE_PAIN,
		ZOMBIE_PAIN_1,
		ZOMBIE_PAIN_2,
		ZOMBIE_SWIPE_1,
		ZOMBIE_SWIPE_2,
		STAB_TWIST_KNIFE,
		METAL_IMPACT,
		GAME_OVER_WIN,
		GAME_OVER_LOSE_1,
		GAME_OVER_LOSE_2,
		ZOMBIE_EATING,
		GAME_PAUSE,
		GAME_RESUME,
		ITEM_RESEARCHED,
		MEDIUM_EXPLOSION,
		BARRICADE_COLLAPSE_1,
		BARRICADE_COLLAPSE_2,
		BARRICADE_COLLAPSE_3,
		ZOMBIE_BULLET_1,
		ZOMBIE_BULLET_2,
		ZOMBIE_BULLET_3,
		ZOMBIE_BULLET_4,
		ZOMBIE_BULLET_5,
		ZOMBIE_BULLET_6,
		ZOMBIE_BULLET_7,
		ZOMBIE_BULLET_8,
		BARRICADE_HEAL,
		SHOTGUN_TURRET_FIRE,
		TURRET_DEPLOY,
		TURRET_TARGET_ACQUIRED,
		WEAPON_PICKUP,
		TURRET_BUILT,
		SHOP_OPENED
	}
	
	public interface ISoundSystem {
		
		void playRandomSoundInRange (AudioClip[] clips);
		
		/// <summary>
		/// Only this overload takes a volume; the others pass none.
		/// </summary>
		void playRandomSoundInRange (Sound start, Sound end, float volume);
		
		void playSound (Sound sound);
		
		void playSound (AudioClip clip);
		
		void loopSound (Sound sound);
	}
	
}
