// Stand-in for RandomSolutions (the fluent finite state machine library), written from 006's four
// controllers: a builder that lists, per state, enter and exit handlers and the triggers the state reacts
// to (a jump to another state, or an action run in place), and the machine it builds.
using System;
using System.Collections.Generic;

namespace RandomSolutions
{
    /// <summary>
    /// A built machine: its current state and the trigger that may move it.
    /// </summary>
    public interface IStateMachine<TState, TTrigger>
    {
        TState Current { get; }

        /// <summary>
        /// Runs the current state's transition for the trigger and returns what an Execute action returned
        /// (null for a jump). A trigger the current state does not list is ignored.
        /// </summary>
        object Trigger(TTrigger trigger);
    }

    /// <summary>
    /// What an enter handler sees: the machine, already in the entered state, and the state it came from.
    /// </summary>
    public class FsmEnterArgs<TState, TTrigger>
    {
        public IStateMachine<TState, TTrigger> Fsm { get; internal set; }
        public TState PrevState { get; internal set; }
    }

    /// <summary>
    /// What an exit handler sees: the machine, still in the state being left, and the state it goes to.
    /// </summary>
    public class FsmExitArgs<TState, TTrigger>
    {
        public IStateMachine<TState, TTrigger> Fsm { get; internal set; }
        public TState NextState { get; internal set; }
    }

    /// <summary>
    /// Starts a machine description with its initial state.
    /// </summary>
    public class FsmBuilder<TState, TTrigger>
    {
        private readonly TState _initial;
        private readonly Dictionary<TState, FsmStateBuilder<TState, TTrigger>> _states = new Dictionary<TState, FsmStateBuilder<TState, TTrigger>>();

        public FsmBuilder(TState initial)
        {
            _initial = initial;
        }

        public FsmStateBuilder<TState, TTrigger> State(TState state)
        {
            if (!_states.TryGetValue(state, out var builder))
            {
                builder = new FsmStateBuilder<TState, TTrigger>(this);
                _states.Add(state, builder);
            }
            return builder;
        }

        public IStateMachine<TState, TTrigger> Build() => new StateMachine<TState, TTrigger>(_initial, _states);
    }

    /// <summary>
    /// One state's handlers and transitions; State and Build carry the chain on.
    /// </summary>
    public class FsmStateBuilder<TState, TTrigger>
    {
        private readonly FsmBuilder<TState, TTrigger> _builder;
        internal Action<FsmEnterArgs<TState, TTrigger>> Enter;
        internal Action<FsmExitArgs<TState, TTrigger>> Exit;
        internal readonly Dictionary<TTrigger, Transition<TState, TTrigger>> Transitions = new Dictionary<TTrigger, Transition<TState, TTrigger>>();

        internal FsmStateBuilder(FsmBuilder<TState, TTrigger> builder)
        {
            _builder = builder;
        }

        public FsmStateBuilder<TState, TTrigger> OnEnter(Action<FsmEnterArgs<TState, TTrigger>> action)
        {
            Enter = action;
            return this;
        }

        public FsmStateBuilder<TState, TTrigger> OnExit(Action<FsmExitArgs<TState, TTrigger>> action)
        {
            Exit = action;
            return this;
        }

        public FsmTriggerBuilder<TState, TTrigger> On(TTrigger trigger) => new FsmTriggerBuilder<TState, TTrigger>(this, trigger);

        public FsmStateBuilder<TState, TTrigger> State(TState state) => _builder.State(state);

        public IStateMachine<TState, TTrigger> Build() => _builder.Build();
    }

    /// <summary>
    /// What a state does on one trigger.
    /// </summary>
    public class FsmTriggerBuilder<TState, TTrigger>
    {
        private readonly FsmStateBuilder<TState, TTrigger> _state;
        private readonly TTrigger _trigger;

        internal FsmTriggerBuilder(FsmStateBuilder<TState, TTrigger> state, TTrigger trigger)
        {
            _state = state;
            _trigger = trigger;
        }

        /// <summary>
        /// The trigger moves the machine: the left state's exit handler runs, then the new state's enter handler.
        /// </summary>
        public FsmStateBuilder<TState, TTrigger> JumpTo(TState next)
        {
            _state.Transitions[_trigger] = new Transition<TState, TTrigger> { Next = next, IsJump = true };
            return _state;
        }

        /// <summary>
        /// The trigger runs the action and leaves the state as it is; no handler runs.
        /// </summary>
        public FsmStateBuilder<TState, TTrigger> Execute(Func<IStateMachine<TState, TTrigger>, object> action)
        {
            _state.Transitions[_trigger] = new Transition<TState, TTrigger> { Action = action };
            return _state;
        }
    }

    internal class Transition<TState, TTrigger>
    {
        public bool IsJump;
        public TState Next;
        public Func<IStateMachine<TState, TTrigger>, object> Action;
    }

    internal class StateMachine<TState, TTrigger> : IStateMachine<TState, TTrigger>
    {
        private readonly Dictionary<TState, FsmStateBuilder<TState, TTrigger>> _states;

        public StateMachine(TState initial, Dictionary<TState, FsmStateBuilder<TState, TTrigger>> states)
        {
            Current = initial;
            _states = states;
        }

        public TState Current { get; private set; }

        public object Trigger(TTrigger trigger)
        {
            if (!_states.TryGetValue(Current, out var state) || !state.Transitions.TryGetValue(trigger, out var transition))
                return null;

            if (!transition.IsJump)
                return transition.Action?.Invoke(this);

            var previous = Current;
            state.Exit?.Invoke(new FsmExitArgs<TState, TTrigger> { Fsm = this, NextState = transition.Next });
            Current = transition.Next;
            if (_states.TryGetValue(Current, out var entered))
                entered.Enter?.Invoke(new FsmEnterArgs<TState, TTrigger> { Fsm = this, PrevState = previous });
            return null;
        }
    }
}
