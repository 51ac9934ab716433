/*
 * Holds the values DifficultyManager reads for one level and difficulty; nothing outside can
 * change them after construction.
 */
namespace Game {
	/// <summary>
	/// One level's settings at one difficulty. The per-round arrays hold one entry per round.
	/// </summary>
	public class LevelDifficulty {
		public LevelDifficulty(float minZombieSpawnDelay, float maxZombieSpawnDelay, float roundInterval, int startingFunds,
			int[] numberOfZombiesPerRound, float[] zombieSpeedPerRound, float[] zombieHealthPerRound) {
			this.MinZombieSpawnDelay = minZombieSpawnDelay;
			this.MaxZombieSpawnDelay = maxZombieSpawnDelay;
			this.RoundInterval = roundInterval;
			this.startingFunds = startingFunds;
			// The arrays are stored as given, not copied, so later changes to a passed array show
			// through the properties.
			this.numberOfZombiesPerRound = numberOfZombiesPerRound;
			this.zombieSpeedPerRound = zombieSpeedPerRound;
			this.zombieHealthPerRound = zombieHealthPerRound;
			// The round count comes from the zombie counts alone, and the speed and health arrays
			// are not checked against it: five zombie-count entries give five rounds, whatever the
			// other lengths.
			this.numberOfRounds = numberOfZombiesPerRound.Length;
		}

		public float MinZombieSpawnDelay { get; private set; }
		public float MaxZombieSpawnDelay { get; private set; }
		public float RoundInterval { get; private set; }
		public int numberOfRounds { get; private set; }
		public int startingFunds { get; private set; }
		public int[] numberOfZombiesPerRound { get; private set; }
		public float[] zombieSpeedPerRound { get; private set; }
		public float[] zombieHealthPerRound { get; private set; }
	}
}
