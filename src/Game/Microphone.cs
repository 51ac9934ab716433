/*
 * Each Update moves the audio listener's object to the position of the followed object, and drops
 * the reference once that object reports it is destroyed.
 */
using Testable;

namespace Game
{
	[GameObjectBoundary]
	public class Microphone : TestableComponent
	{
		private IAudioListener listener;

		public Microphone(IGameObject obj, IAudioListener listener) : base(obj)
		{
			obj.name = "Mic";
			listener.noOp();
			this.listener = listener;
		}

		public IGameObject toFollow { get; set; }

		public override void Update()
		{
			if (toFollow != null)
			{
				if (toFollow.destroyed)
				{
					toFollow = null;
				}
				else
				{
                    listener.Obj.Transform.Position = toFollow.Transform.Position;
				}
			}
		}
	}
}
