/*
 * The test class is both the machine's condition validator and its transition listener. It sets
 * conditions by adding to holding, and it records every state the machine reports entering in
 * entered.
 */
using System.Collections.Generic;
using Game;
using Xunit;

public class StateMachineTests : IValidator<ZombieCondition>, ICallable<ZombieState>
{
	readonly HashSet<ZombieCondition> holding = new HashSet<ZombieCondition>();
	readonly List<ZombieState> entered = new List<ZombieState>();

	/// <summary>
	/// A condition holds exactly while it is in the set.
	/// </summary>
	bool IValidator<ZombieCondition>.validate(ZombieCondition condition) { return holding.Contains(condition); }
	void ICallable<ZombieState>.call(ZombieState state) { entered.Add(state); }

	[Fact]
	public void StateTransitionsGoInOrderAndUniversalOnesWinOnce()
	{
		var machine = new StateMachine<ZombieState, ZombieCondition>(this, ZombieState.SHUFFLING);
		machine.setTransitionListener(this);
		machine.AddTransition(ZombieState.SHUFFLING, ZombieState.LUNGING, ZombieCondition.CAN_START_ATTACKING);
		machine.AddTransition(ZombieState.SHUFFLING, ZombieState.GIBBING, ZombieCondition.GIBBED);
		machine.AddUniversalTransition(ZombieState.DYING, ZombieCondition.MORTALLY_WOUNDED);

		// With no condition holding, Update stays in SHUFFLING.
		machine.Update();
		Assert.Equal(ZombieState.SHUFFLING, machine.getState());

		// Both hold: the transition added first wins.
		holding.Add(ZombieCondition.GIBBED);
		holding.Add(ZombieCondition.CAN_START_ATTACKING);
		machine.Update();
		Assert.Equal(ZombieState.LUNGING, machine.getState());

		// A jump calls no listener; the universal transition beats the state's own and is entered once.
		machine.jumpToNoListeners(ZombieState.SHUFFLING);
		holding.Add(ZombieCondition.MORTALLY_WOUNDED);
		machine.Update();
		// A second Update, with MORTALLY_WOUNDED still holding, does not record DYING again.
		machine.Update();
		Assert.Equal(ZombieState.DYING, machine.getState());
		Assert.Equal(new[] { ZombieState.LUNGING, ZombieState.DYING }, entered);
	}
}
