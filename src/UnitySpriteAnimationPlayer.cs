/*
 * Wraps a PackedSprite so that animations can be played, reversed, sped up and watched frame by
 * frame. Awake caches each animation's authored frame rate, so that multipliers scale from the
 * original values and do not compound, and builds one frame-to-callback map per animation slot.
 * Update compares the current frame with the last one seen and fires the callbacks for each frame
 * passed in between.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

[RequireComponent(typeof(PackedSprite))]
public class UnitySpriteAnimationPlayer : MonoBehaviour, ISpriteAnimationPlayer {

	/// <summary>
	/// registerCallbackForFrame and Update index delegateMaps by animation index, so those indices
	/// must stay below this.
	/// </summary>
	private const int numAnimations = 10;

	private PackedSprite sprite;
	private int lastFrame;
	
	private float[] defaultFrameRates;
	private Dictionary<int, FrameDelegate>[] delegateMaps;
	
	public void Awake () {
		sprite = GetComponent<PackedSprite>();
		
		delegateMaps = new Dictionary<int, FrameDelegate>[numAnimations];
		for (var d = 0; d < delegateMaps.Length; d++) {
			delegateMaps[d] = new Dictionary<int, FrameDelegate>();
		}
		
		defaultFrameRates = new float[sprite.animations.Length];
		
		for (var a = 0; a < defaultFrameRates.Length; a++) {
			defaultFrameRates[a] = sprite.animations[a].framerate;
		}
	}
	
	public void setSpeedMultiplier (float multiplier) {
		for (var a = 0; a < sprite.animations.Length; a++) {
			sprite.animations[a].framerate = defaultFrameRates[a] * multiplier;	
		}

		sprite.PlayAnim (sprite.CurAnimIndex);
	}
	
	public void play (int animationId) {
		sprite.PlayAnim (animationId);
		lastFrame = sprite.GetCurAnim ().GetCurPosition();
	}
	
	public void playInReverse (int animationId) {
		sprite.PlayAnimInReverse (animationId);
		lastFrame = sprite.GetCurAnim ().GetCurPosition();
	}
		
	public bool isPlaying () {
		return sprite.IsAnimating();
	}
	
	public void stop () {
		sprite.StopAnim ();
	}
	
	public void registerCallbackForFrame (FrameDelegate d, int animation, int frame) {
		// One callback per frame; registering the same frame again replaces the earlier one.
		delegateMaps [animation] [frame] = d;
	}
	
	public void Update () {
		if (isPlaying()) {
			var currentFrame = sprite.GetCurAnim ().GetCurPosition ();
		
			// A lower frame means the animation looped or restarted; tracking resets to 0 and no
			// callbacks fire this update. For example, lastFrame 7 and current 1 reset to 0; a
			// next frame of 3 fires frames 0, 1 and 2.
			if (currentFrame < lastFrame) {
				lastFrame = 0;
				return;
			}

			var map = delegateMaps[sprite.GetCurAnim().index];
			
			// Fires frames from lastFrame up to but not including currentFrame. For example, 2 and
			// 5 fire frames 2, 3 and 4, and frame 5 fires on a later update.
			while (lastFrame < currentFrame) {
				FrameDelegate d;
				
				if (map.TryGetValue(lastFrame, out d)) {
					d (lastFrame);
				}
				
				lastFrame++;
			}
		}
	}
}
