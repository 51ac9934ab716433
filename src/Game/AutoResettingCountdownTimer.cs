namespace Game {
	/// <summary>
	/// Counts down by the frame time at each check, so it expects one check a frame. A check that
	/// finds the interval over returns true and starts the next one; the first check is true.
	/// </summary>
	public class AutoResettingCountdownTimer {
		private ITimer timer;
		private float remaining;

		public AutoResettingCountdownTimer(ITimer timer) {
			this.timer = timer;
		}

		public float interval { private get; set; }

		public bool checkAndReset() {
			remaining -= timer.DeltaTime;
			if (remaining <= 0) {
				remaining = interval;
				return true;
			}
			return false;
		}
	}
}
