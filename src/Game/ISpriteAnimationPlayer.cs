/*
 * Plays indexed sprite animations forwards or in reverse, scales their speed, and lets callers
 * attach a FrameDelegate to one frame of an animation.
 */
namespace Game {

	public delegate void FrameDelegate (int frame);

	public interface ISpriteAnimationPlayer {
		
		void play (int animationId);
		
		void playInReverse (int animationId);
		
		bool isPlaying ();
		
		void registerCallbackForFrame (FrameDelegate d, int animationId, int frame);
		
		void stop ();
		
		void setSpeedMultiplier (float multiplier);
	}

}
