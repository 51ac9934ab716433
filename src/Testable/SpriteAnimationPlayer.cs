/*
 * Plays indexed animations on a packed sprite and calls per-frame callbacks as playback passes
 * registered frames. Initialise must run before anything else: it creates the callback tables and
 * records the default frame rates that speed changes scale from. Update compares the current frame
 * with the last one seen to decide which callbacks fire.
 */
using System.Collections.Generic;
using Game;

namespace Testable
{
    [UnityEngine.RequireComponent(typeof(PackedSprite))]
    public class SpriteAnimationPlayer : TestableComponent
    {
        private const int numAnimations = 10;

        public SpriteAnimationPlayer(IGameObject obj) : base(obj) { }

        public IPackedSprite sprite { get; private set; }
        public float[] defaultFrameRates { get; private set; }

        public void Initialise(IPackedSprite sprite)
        {
            this.sprite = sprite;

            // Callback tables exist for animation indexes 0 to 9 only; registering for a higher
            // index throws.
            delegateMaps = new Dictionary<int, FrameDelegate>[numAnimations];
            for (int i = 0; i < delegateMaps.Length; i++)
            {
                delegateMaps[i] = new Dictionary<int, FrameDelegate>();
            }

            defaultFrameRates = new float[sprite.Animations.Length];

            for (int i = 0; i < defaultFrameRates.Length; i++)
            {
                defaultFrameRates[i] = sprite.Animations[i].framerate;
            }
        }

        /// <summary>
        /// Scales from the rates captured in Initialise, so a frame rate changed directly on the
        /// sprite afterwards is replaced here; the current animation is restarted to apply the
        /// change.
        /// </summary>
        public void setSpeedMultiplier(float multiplier)
        {
            for (int i = 0; i < sprite.Animations.Length; i++)
            {
                sprite.Animations[i].framerate = defaultFrameRates[i] * multiplier;
            }

            sprite.PlayAnim(sprite.CurAnimIndex);
        }

        private int lastFrame;
        public void play(int animationId)
        {
            sprite.PlayAnim(animationId);
            lastFrame = sprite.GetCurAnim().GetCurPosition();
        }

        public void playInReverse(int animationId)
        {
            sprite.PlayAnimInReverse(animationId);
            lastFrame = sprite.GetCurAnim().GetCurPosition();
        }

        public bool isPlaying()
        {
            return sprite.IsAnimating();
        }

        public void stop()
        {
            sprite.StopAnim();
        }

        private Dictionary<int, FrameDelegate>[] delegateMaps;
        /// <summary>
        /// One callback per animation and frame; registering again for the same pair replaces the
        /// earlier one.
        /// </summary>
        public void registerCallbackForFrame(FrameDelegate d, int animation, int frame)
        {
            delegateMaps[animation][frame] = d;
        }

        public override void Update()
        {
            if (sprite.IsAnimating())
            {
                int curFrame = sprite.GetCurAnim().GetCurPosition();
                // A frame lower than the last one seen, as on a loop wrap or reverse play, resets
                // the counter to 0 and skips callbacks this tick; the next tick fires frames from
                // 0 up to the current one.
                if (curFrame < lastFrame)
                {
                    lastFrame = 0;
                    return;
                }

                var delegateMap = delegateMaps[sprite.CurAnimIndex];

                // Fires callbacks for frames from lastFrame up to but not including curFrame;
                // going from 2 to 5 fires frames 2, 3 and 4.
                while (lastFrame < curFrame)
                {
                    FrameDelegate d;
                    if (delegateMap.TryGetValue(lastFrame, out d))
                    {
                        d(lastFrame);
                    }
                    lastFrame++;
                }
            }
        }
    }
}
