namespace Game {
	public enum OrchestratorState {
		WAITING_TO_SPAWN,
		SPAWNING,
		ROUND_INTERVAL,
		START_OF_ROUND,
		SPAWNED_ALL_ROUNDS
	}
}
