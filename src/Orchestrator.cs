/*
 * Runs a level's zombie waves as a state machine that uses this object both to test transition
 * conditions and to act on entering each state. A round starts by loading its zombie count. It
 * then alternates between waiting out a random delay and spawning one zombie, until none are left
 * to spawn and none are alive. It then waits out a round interval before starting the next round
 * or declaring victory. One countdown, timeTillNextSpawn, serves both the spawn delay and the
 * round interval, and Initialise must be called with the difficulty before Update because both
 * conditions and actions read it.
 */
using System;
using System.Linq;
using Testable;
using UnityEngine;
using Game;
using Object = System.Object;
using Type = System.Type;

public class Orchestrator : TestableComponent, IValidator<OrchestratorCondition>, ICallable<OrchestratorState>
{
  /// <summary>
  /// Attack speed is 35% of movement speed, capped at 1.1; e.g. speed 2 gives 0.7, while speed 4
  /// gives 1.4, which is cut to 1.1.
  /// </summary>
  private const float attackSpeedAsPercentageOfSpeed = 0.35f;
  private const float maxAttackSpeed = 1.1f;

  private IAudioSource sound;

  private int currentRound = 0;
  private int zombiesLeftToSpawn;
  private float timeTillNextSpawn = 0;

  private StateMachine<OrchestratorState, OrchestratorCondition> stateMachine;
  private AudioClip roundStart;
  private AudioClip roundEnd;
  private IMaths maths;
  private ITimer timer;

  public bool skipRound;
  private EventManager eventManager;
  private IGameObject obj;

  public Orchestrator(IGameObject obj, UnityZombieSpawner spawner, IAudioSource source, IResourceLoader loader, IMaths maths, ITimer timer, EventManager manager) : base(obj)
  {
    this.obj = obj;
    this.zombieSpawner = spawner;
    this.sound = source;
    this.maths = maths;
    this.timer = timer;
    this.eventManager = manager;

    this.roundStart = loader.loadClip("sound/system/sound_round_start");
    this.roundEnd = loader.loadClip("sound/system/sound_round_end");

    stateMachine = new StateMachine<OrchestratorState, OrchestratorCondition>(this, OrchestratorState.START_OF_ROUND);

    stateMachine.setTransitionListener(this);

    stateMachine.AddTransition(OrchestratorState.ROUND_INTERVAL,
                     OrchestratorState.SPAWNED_ALL_ROUNDS, 
                     OrchestratorCondition.SPAWNED_ALL_ROUNDS);
    stateMachine.AddTransition(OrchestratorState.ROUND_INTERVAL, 
          OrchestratorState.START_OF_ROUND, 
          OrchestratorCondition.ROUND_INTERVAL_FINISHED);
    stateMachine.AddTransition(OrchestratorState.START_OF_ROUND, 
          OrchestratorState.WAITING_TO_SPAWN, 
          OrchestratorCondition.ALWAYS_TRUE);
    stateMachine.AddTransition(OrchestratorState.WAITING_TO_SPAWN, 
          OrchestratorState.SPAWNING, 
          OrchestratorCondition.CAN_SPAWN_ZOMBIE);
    stateMachine.AddTransition(OrchestratorState.SPAWNING, 
          OrchestratorState.WAITING_TO_SPAWN, 
          OrchestratorCondition.ALWAYS_TRUE);
    stateMachine.AddTransition(OrchestratorState.WAITING_TO_SPAWN, 
          OrchestratorState.ROUND_INTERVAL, 
          OrchestratorCondition.ROUND_FINISHED);

    stateMachine.jumpToNoListeners(OrchestratorState.START_OF_ROUND);
    manager.OnGameOver += this.onGameOver;
  }

  public UnityZombieSpawner zombieSpawner { get; private set; }
  public LevelDifficulty difficulty { get; private set; }

  public void Initialise(LevelDifficulty difficulty)
  {
    this.difficulty = difficulty;
    // Every per-round array is indexed by currentRound, starting here at 0, so each needs
    // numberOfRounds entries.
    this.zombiesLeftToSpawn = difficulty.numberOfZombiesPerRound[0];
  }

  public override void OnDestroy()
  {
    EventManager.scopedInstance().OnGameOver -= this.onGameOver;
  }

  void onGameOver(bool victorious)
  {
    obj.setActiveRecursively(false);
    this.zombieSpawner.zombiePool.clearAllZombies();
  }

  public int getCurrentRound()
  {
    return currentRound;
  }

  public bool validate(OrchestratorCondition condition)
  {
    switch (condition)
    {
      case OrchestratorCondition.CAN_SPAWN_ZOMBIE:
        return this.zombiesLeftToSpawn > 0 && timerElapsed();
      case OrchestratorCondition.ROUND_FINISHED:
        // A round ends once nothing is left to spawn and the pool has no live zombies, or at once
        // when skipRound is set.
        return ((this.zombiesLeftToSpawn == 0 && !zombieSpawner.zombiePool.zombiesAlive()) || skipRound);
      case OrchestratorCondition.ROUND_INTERVAL_FINISHED:
        return timerElapsed();
      case OrchestratorCondition.SPAWNED_ALL_ROUNDS:
        // currentRound is advanced on entering ROUND_INTERVAL, so with three rounds this holds
        // once the third interval has begun and currentRound has reached 3.
        return this.currentRound == difficulty.numberOfRounds;
      case OrchestratorCondition.ALWAYS_TRUE:
        return true;
      default:
        throw new Exception("Fell through Orchestrator state machine condition validator");
    }
  }

  public OrchestratorState getState()
  {
    return stateMachine.getState();
  }

  public void call(OrchestratorState state)
  {
    switch (state)
    {
      case OrchestratorState.WAITING_TO_SPAWN:
        // The delay is MinZombieSpawnDelay plus MaxZombieSpawnDelay scaled by a random factor;
        // e.g. 1 + 2 * 0.5 gives 2 seconds.
        this.timeTillNextSpawn = difficulty.MinZombieSpawnDelay + difficulty.MaxZombieSpawnDelay * maths.randomNormalised();
        break;
      case OrchestratorState.ROUND_INTERVAL:
        skipRound = false;
        this.timeTillNextSpawn = difficulty.RoundInterval;
        // The event gets the 1-based number of the round just finished, since it fires before the
        // increment; the round-end sound is skipped after the final round.
        EventManager.FireOnEndOfRound(currentRound + 1);
        ++currentRound;

        if (currentRound < difficulty.numberOfRounds)
        {
          sound.playOneShot(roundEnd);
        }
        break;
      case OrchestratorState.SPAWNING:
        this.spawnZombie();
        break;
      case OrchestratorState.START_OF_ROUND:
        this.zombiesLeftToSpawn = difficulty.numberOfZombiesPerRound[currentRound];
        sound.playOneShot(roundStart);
        break;

      case OrchestratorState.SPAWNED_ALL_ROUNDS:
        eventManager.FireOnGameOver(true);
        break;
      
      default:
        throw new Exception("Failed to act on Orchestrator state change");
    }
  }

  public void spawnZombie()
  {
    if (!zombieSpawner.zombiePool.canSpawn())
       return;

    // If the pool is full, the method returns before this decrement, and the machine goes back to
    // WAITING_TO_SPAWN with a fresh delay, so the spawn is retried later.
    zombiesLeftToSpawn--;

    float speed = difficulty.zombieSpeedPerRound[currentRound];
    float health = difficulty.zombieHealthPerRound[currentRound];

    speed = peterbFloatByPercentage(speed, zombieSpeedVariancePercentageZeroToOne);
    health = peterbFloatByPercentage(health, zombieHealthVariancePercentageZeroToOne);

    float attackSpeed = speed * attackSpeedAsPercentageOfSpeed;
    attackSpeed = Mathf.Min(maxAttackSpeed, attackSpeed);

    zombieSpawner.spawn(health, speed, attackSpeed, 0);
  }

  private float zombieSpeedVariancePercentageZeroToOne = 0.25f;
  private float zombieHealthVariancePercentageZeroToOne = 0.25f;

  private float peterbFloatByPercentage(float value, float percentage)
  {
    // Shifts value by up to percentage of itself in either direction; e.g. speed 2 with 0.25 and a
    // random value of -0.5 gives 2 + 2 * 0.25 * -0.5 = 1.75.
    return value + value * percentage * maths.randomNormalisedNeg1to1();
  }

  public bool zombiesAlive()
  {
    return zombieSpawner.zombiePool.zombiesAlive();
  }

  public override void Update()
  {
    // The machine steps before the countdown, so a delay set by a state action this frame is
    // already reduced by this frame's DeltaTime.
    stateMachine.Update();
    this.timeTillNextSpawn -= timer.DeltaTime;
  }

  private bool timerElapsed()
  {
    return this.timeTillNextSpawn <= 0;
  }
}
