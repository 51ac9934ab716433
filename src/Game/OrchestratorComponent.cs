/*
 * Declares the states of the orchestrator's round state machine and the conditions that gate moves
 * between them.
 */
namespace Game
{
    public enum OrchestratorState
    {
        START_OF_ROUND,
        WAITING_TO_SPAWN,
        SPAWNING,
        ROUND_INTERVAL,
        SPAWNED_ALL_ROUNDS
    }

    public enum OrchestratorCondition
    {
        CAN_SPAWN_ZOMBIE,
        ROUND_FINISHED,
        ROUND_INTERVAL_FINISHED,
        SPAWNED_ALL_ROUNDS,
        ALWAYS_TRUE
    }
}
