/*
 * Sets up the level's orchestrator at start. It takes the target progress from testTarget when
 * set, or from the progression tracker otherwise, loads this scene's difficulty for that tier, and
 * credits the player the starting funds.
 */
using System;
using Game;
using Ninject;
using UnityEngine;

internal class OrchestratorSelector : MonoBehaviour
{
	public Orchestrator orchestrator { get; private set; }

	private LevelProgress target;

	public LevelProgress testTarget;

	public void Start()
	{
		orchestrator = UnityInjector.get().Get<Orchestrator>();
		// Converts the target to Difficulty by enum name, so both enums need matching
		// names or Parse throws.
		Difficulty level = (Difficulty)Enum.Parse(typeof(Difficulty), getCurrentTarget().ToString());
		LevelDifficulty difficulty = UnityInjector.get().Get<DifficultyManager>().loadLevel(Application.loadedLevelName, level);
		orchestrator.Initialise(difficulty);
		UnityInjector.get().Get<Player>().CreditFunds(orchestrator.difficulty.startingFunds);
	}

	public LevelProgress getCurrentTarget()
	{
		// Leaving testTarget at NONE uses the real progress.
		if (LevelProgress.NONE != testTarget)
		{
			return testTarget;
		}
		return LevelProgressionTracker.getCurrentTarget();
	}

	public static OrchestratorSelector getInstance()
	{
		return (OrchestratorSelector)UnityEngine.Object.FindObjectOfType(typeof(OrchestratorSelector));
	}
}
