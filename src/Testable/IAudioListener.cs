namespace Testable {
	public interface IAudioListener {
		IGameObject Obj { get; }

		/// <summary>
		/// Does nothing; calling it only makes sure the listener has been built.
		/// </summary>
		void noOp();
	}
}
