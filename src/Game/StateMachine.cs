/*
 * Table-driven state machine for enum states: transitions are stored per source state plus a list
 * of universal ones that apply from any state. Each Update asks the validator about conditions in
 * priority order and performs at most one transition. Every transition made through transitionTo
 * notifies the optional listener with the new state.
 */
using System;

namespace Game
{
    public class StateMachine<State, Condition>
    {
        private ICallable<State> transitionListener;

        struct JumpTableEntry
        {
            public JumpTableEntry(State destinationState, Condition condition)
            {
                // The integer form is computed once at registration so Update can compare states
                // without converting.
                this.destinationState = Convert.ToInt32(destinationState);
                this.destState = destinationState;
                this.condition = condition;
            }
            public int destinationState;
            public State destState;
            public Condition condition;
        }

        JumpTableEntry[] universalTransitions;
        /// <summary>
        /// Indexed by the source state's integer value, so enum values must run 0 to n-1; each row
        /// has room for n entries.
        /// </summary>
        JumpTableEntry[][] stateConditionMap;
        int[] jumpTableEntryCounts;
        int universalTransitionCount;
        IValidator<Condition> validator;

        int state;
        State typedState;

        public StateMachine(IValidator<Condition> validator, State initial)
        {
            this.validator = validator;
            state = Convert.ToInt32(initial);
            typedState = initial;
            // The state count sizes every table, which also caps each source state, and the
            // universal list, at that many transitions.
            int numStates = Enum.GetValues(typeof(State)).Length;
            stateConditionMap = new JumpTableEntry[numStates][];
            for (int i = 0; i < numStates; i++)
            {
                stateConditionMap[i] = new JumpTableEntry[numStates];
            }

            jumpTableEntryCounts = new int[numStates];
            universalTransitions = new JumpTableEntry[numStates];
        }

        public void AddTransition(State from, State to, Condition condition)
        {
            int intFrom = Convert.ToInt32(from);
            // Adding more transitions than there are states for one source state overflows the row
            // and throws.
            stateConditionMap[intFrom][jumpTableEntryCounts[intFrom]++] = new JumpTableEntry(to, condition);
        }

        public void AddUniversalTransition(State to, Condition condition)
        {
            universalTransitions[universalTransitionCount++] = new JumpTableEntry( to, condition);
        }

        public State getState() { return typedState; }

        public void setTransitionListener(ICallable<State> listener)
        {
            transitionListener = listener;
        }

        /// <summary>
        /// Changes the state without notifying the listener, so no entry action runs.
        /// </summary>
        public void jumpToNoListeners(State state)
        {
            this.state = Convert.ToInt32(state);
            this.typedState = state;
        }

        public void jumpToFiringListeners(State state)
        {
            transitionTo(state);
        }

        /// <summary>
        /// One transition per call at most; when nothing is valid, the state stays the same and the
        /// listener is not called.
        /// </summary>
        public void Update()
        {
            //universal transitions - high priority.
            for (int i = 0; i < universalTransitionCount; i++)
            {
                JumpTableEntry entry = universalTransitions[i];
                // A universal transition is skipped when already in its destination, so entering
                // DEAD does not fire again every tick.
                if (entry.destinationState != state && validator.validate(entry.condition))
                {
                    transitionTo(entry.destState, entry.destinationState);
                    return;
                }
            }

            //specific transitions - lower priority
            JumpTableEntry[] conditionJumpTable = stateConditionMap[state];
            for (int i = 0; i < jumpTableEntryCounts[state]; i++)
            {
                JumpTableEntry entry = conditionJumpTable[i];

                if (validator.validate(entry.condition))
                {
                    transitionTo(entry.destState, entry.destinationState);
                    return;
                }
            }
        }

        private void transitionTo(State state)
        {
            transitionTo(state, Convert.ToInt32(state));
        }

        private void transitionTo(State state, int untypedState)
        {
            this.state = Convert.ToInt32(state);
            this.typedState = state;

            if (transitionListener != null)
            {
                transitionListener.call(state);
            }
        }
    }
}
