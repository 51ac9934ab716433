/*
 * Loads every soldier sound clip through the resource loader once, at construction, and exposes
 * them as read-only properties. The clips are fixed for the life of the object.
 */
using Game;
using Testable;
using UnityEngine;

public class SoldierSoundBoard
{
	
	public SoldierSoundBoard(IResourceLoader loader)
	{
		// Holds three hammer clips, in the order of their numbered resource paths.
		hammerSounds = new AudioClip[]
		{
			loader.loadClip("sound/soldier/sound_hammer_1"),
			loader.loadClip("sound/soldier/sound_hammer_2"),
			loader.loadClip("sound/soldier/sound_hammer_3"),
		};
		draw = loader.loadClip("sound/soldier/sound_weapon_draw");
		holster = loader.loadClip("sound/soldier/sound_weapon_holster");
		switchSound = loader.loadClip("sound/soldier/sound_switch");
		lStep = loader.loadClip("sound/soldier/sound_left_footstep");
		rStep = loader.loadClip("sound/soldier/sound_right_footstep");
		// Holds three pain clips; the unnumbered one comes first.
		painSounds = new AudioClip[]
		{
			loader.loadClip("sound/soldier/sound_human_pain"),
			loader.loadClip("sound/soldier/sound_human_pain_1"),
			loader.loadClip("sound/soldier/sound_human_pain_2"),
		};
	}
	
	public AudioClip[] hammerSounds
	{ 
		get; 
		private set; 
	}
	public AudioClip draw
	{
		get;
		private set;
	}
	public AudioClip holster
	{
		get;
		private set;
	}	
	public AudioClip switchSound
	{
		get;
		private set;
	}
	public AudioClip lStep
	{
		get;
		private set;
	}
	public AudioClip rStep
	{
		get;
		private set;
	}
	public AudioClip[] painSounds
	{
		get;
		private set;
	}
}
