namespace Game {
	public enum OrchestratorCondition {
		CAN_SPAWN_ZOMBIE,
		ROUND_FINISHED,
		ROUND_INTERVAL_FINISHED,
		ALWAYS_TRUE,
		SPAWNED_ALL_ROUNDS
	}
}
