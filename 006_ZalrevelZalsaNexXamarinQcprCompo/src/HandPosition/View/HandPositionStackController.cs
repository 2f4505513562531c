/*
 * Turns hand-position readings and inactivity signals into icon visibility on a stack view by
 * driving a three-state machine. The public methods only map each input to a trigger. The machine
 * is built once in the constructor, starts in Inactive, and moves between Inactive, Bad and Good
 * along the transitions declared in InitiateStateMachine. Every state shares the same enter and
 * exit handlers, which show the icon for the state entered and hide the icon for the state left.
 */
using System;
using RandomSolutions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.FiniteStateMachine;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.View
{
    public class HandPositionStackController : IHandPositionController
    {
        private readonly IHandPositionStackView _handPositionStackView;
        /// <summary>
        /// Holds the current display state; every view update comes from its transitions, since the
        /// public methods only call Trigger.
        /// </summary>
        private readonly IStateMachine<HandPositionStackStates, HandPositionValueStates> _rateFsm;

        public HandPositionStackController(IHandPositionStackView handHandPositionStackView)
        {
            _handPositionStackView = handHandPositionStackView;
            _rateFsm = InitiateStateMachine();
        }
        /// <summary>
        /// Only Bad and Good declare a transition for the Inactivity trigger.
        /// </summary>
        public void OnInactivityReceived() => _rateFsm.Trigger(HandPositionValueStates.Inactivity);
        /// <summary>
        /// From Inactive either reading moves the machine and shows the matching icon.
        /// </summary>
        public void OnHandPositionReceived(bool value) => _rateFsm.Trigger(value ? HandPositionValueStates.Good : HandPositionValueStates.Bad);

        /// <summary>
        /// Shows the icon for the state just entered, as read from Current. Entering Inactive only
        /// clears the bad icon, because leaving Good already hides the good one.
        /// </summary>
        private  void _onEnterState(FsmEnterArgs<HandPositionStackStates, HandPositionValueStates> x)
        {
            switch (x.Fsm.Current)
            {
                case HandPositionStackStates.Inactive:
                    _handPositionStackView.ShowBadHandPosition(false);
                    break;
                case HandPositionStackStates.Bad:
                    _handPositionStackView.ShowBadHandPosition(true);
                    break;
                case HandPositionStackStates.Good:
                    _handPositionStackView.ShowGoodHandPosition(true);
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Hides the icon for the state Current reports; Inactive has no icon, so its case does
        /// nothing.
        /// </summary>
        private void _onExitState(FsmExitArgs<HandPositionStackStates, HandPositionValueStates> x)
        {
            switch (x.Fsm.Current)
            {
                case HandPositionStackStates.Bad:
                    _handPositionStackView.ShowBadHandPosition(false);
                    break;
                case HandPositionStackStates.Good:
                    _handPositionStackView.ShowGoodHandPosition(false);
                    break;
                default: throw new ArgumentOutOfRangeException();
                case HandPositionStackStates.Inactive:
                    break;
            }
        }

        /// <summary>
        /// Each state lists transitions only to other states. Inactive has none for Inactivity, and
        /// no state has one for its own reading.
        /// </summary>
        private IStateMachine<HandPositionStackStates, HandPositionValueStates> InitiateStateMachine() =>
            new FsmBuilder<HandPositionStackStates, HandPositionValueStates>(HandPositionStackStates.Inactive)
                .State(HandPositionStackStates.Inactive)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(HandPositionValueStates.Bad).JumpTo(HandPositionStackStates.Bad)
                    .On(HandPositionValueStates.Good).JumpTo(HandPositionStackStates.Good)
                .State(HandPositionStackStates.Bad)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(HandPositionValueStates.Good).JumpTo(HandPositionStackStates.Good)
                    .On(HandPositionValueStates.Inactivity).JumpTo(HandPositionStackStates.Inactive)
                .State(HandPositionStackStates.Good)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(HandPositionValueStates.Bad).JumpTo(HandPositionStackStates.Bad)
                    .On(HandPositionValueStates.Inactivity).JumpTo(HandPositionStackStates.Inactive)
                .Build();
    }
}
