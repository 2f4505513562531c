/*
 * Drives a compression-depth display from a stream of wave values. Each value is classified
 * against the current limits into an event, the event is fed to a finite state machine, and the
 * machine's enter and exit callbacks switch target, bar and slider elements on the view. The
 * slider is moved only outside the Top and Initial states, using a linear remap built from the
 * limits and the view's percentages. Feedback and compression-complete notifications set arrows
 * and historic markers directly. SetLimits has to run before any value or completion arrives,
 * because classification, the remap and the completion check all read _limits and _remapEquation.
 */
using System;

using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.FiniteStateMachine.Enums;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Model.Enums;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Utils;

using RandomSolutions;

using IFeedback = Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions.IFeedback;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.View
{
    public class CompressionStackController : ICompressionStackViewController
    {
        private readonly ICompressionStackView _compressionStackView;
        /// <summary>
        /// Built in the constructor. Its enter and exit callbacks read and write _previousState and
        /// _nextState.
        /// </summary>
        private readonly IStateMachine<CompressionStackState, WaveStateEvent> _compressionFsm; 
        private ILimits _limits;
        /// <summary>
        /// Used as intercept (Item1) and slope (Item2) in RemapWaveValue. It stays null until
        /// SetLimits has run.
        /// </summary>
        private Tuple<double, double> _remapEquation;

        /// <summary>
        /// Set on every state entry to the state just left. Exit handlers still see it, so while
        /// leaving Top it names the state that led into Top.
        /// </summary>
        private CompressionStackState _previousState;
        /// <summary>
        /// Set on every state exit to the destination, so exit handlers can react to where the wave
        /// is going.
        /// </summary>
        private CompressionStackState _nextState;
        /// <summary>
        /// Half-width of the bands around MinimumValueForEventDetection and LowerLimit. With a
        /// minimum of 10, the top transition band is 9.5 up to 10.5.
        /// </summary>
        private const double TransitionInterval = 0.5d;

        public CompressionStackController(ICompressionStackView compressionStackView)
        {
            _compressionStackView = compressionStackView;
            // Assigned after the view because the callbacks registered here act on
            // _compressionStackView.
            _compressionFsm = InitiateStateMachine();
        }

        public void SetLimits(ILimits limits)
        {
            _limits = limits;
            // The remap is rebuilt whenever limits change. It reads the view's percentage limits
            // at that moment, so later changes to them are not picked up until the next SetLimits.
            RecalculateTrendLine();
        }

        public void UpdateSliderPositionOnValueChange(double value)
        {

            // The event fires before the state check below, so the check sees the state this value
            // led to.
            _compressionFsm.Trigger(GetWaveStateEvent(value));

            // The slider is not moved while resting at the top target or before a wave has
            // started.
            if (_compressionFsm.Current == CompressionStackState.Top || _compressionFsm.Current == CompressionStackState.Initial)
            {
                return;
            }

            var mappedValue = RemapWaveValue(value);
            _compressionStackView.UpdateSliderPosition(mappedValue);
        }

        public void OnCompressionComplete(ICompressionComplete compressionComplete)
        {
            if (compressionComplete.IncompleteRelease)
            {
                _compressionStackView.HistoricTopTarget(false);
            }
            // A compression whose deepest point stayed above the lower limit clears the historic
            // bottom marker. An incomplete release clears the historic top marker.
            if (compressionComplete.MaxCompressionDepth < _limits.LowerLimit)
            {
                _compressionStackView.HistoricBottomTarget(false);
            }
        }

        public void UpdateOnQcprFeedback(IFeedback feedback)
        {
            // Each known feedback kind sets one arrow from FeedbackLevel and clears the other two.
            Console.WriteLine($"IFeedback = {feedback}.");

            switch (feedback.CompressionStackFeedback)
            {
                case CompressionStackFeedback.FeedbackCompressionTooDeep:
                    ShowTooDeepIndicators(feedback.FeedbackLevel);
                    break;
                case CompressionStackFeedback.FeedbackIncompleteRelease:
                    ShowIncompleteReleaseIndicators(feedback.FeedbackLevel);
                    break;
                case CompressionStackFeedback.FeedbackCompressionTooShallow:
                    ShowTooShallowIndicators(feedback.FeedbackLevel);
                    break;
                default:
                    {
                        Console.WriteLine($"IFeedback = {feedback} not found.");
                        break;
                    }
            }
        }

        public void OnInactivityReceived()
        {
            _compressionFsm.Trigger(WaveStateEvent.WaveInactivity);
        }

        /// <summary>
        /// The checks run in order and the first match wins. With minimum 10, lower 50 and upper
        /// 60: below 9.5 gives Start in Initial and WaveAtTopTarget otherwise; 9.5 to 10.5 is top
        /// transition; 10.5 to 49.5 is the slider area; 49.5 to 50.5 is bottom transition; 50.5 to
        /// 60 inclusive is bottom target; above 60 is too deep. Overlapping bands from close limits
        /// resolve to the earlier check.
        /// </summary>
        private WaveStateEvent GetWaveStateEvent(double value)
        {
            // Start is also the result when no band matches.
            var waveStateEvent = WaveStateEvent.Start;
            // Start and top target share one value range. Start is tested first and only applies
            // in Initial.
            if (IsWaveStart(value))
            {
                waveStateEvent = WaveStateEvent.Start;
            }
            else if (IsWaveAtTopTarget(value))
            {
                waveStateEvent = WaveStateEvent.WaveAtTopTarget;
            }
            else if (IsAtTopTransition(value))
            {
                waveStateEvent = WaveStateEvent.WaveAtTopTransition;
            }
            else if (IsWaveAtSlideAbleArea(value))
            {
                waveStateEvent = WaveStateEvent.WaveAtSliderArea;
            }
            else if (IsAtBottomTransition(value))
            {
                waveStateEvent = WaveStateEvent.WaveAtBottomTransition;
            }
            else if (IsWaveAtBottomTarget(value))
            {
                waveStateEvent = WaveStateEvent.WaveAtBottomTarget;
            }
            else if (IsWaveAtTooDeepTarget(value))
            {
                waveStateEvent = WaveStateEvent.WaveAtTooDeep;
            }
            return waveStateEvent;
        }

        private void _onEnterState(FsmEnterArgs<CompressionStackState, WaveStateEvent> x)
        {
            // Recorded before dispatch so the Enter handlers can tell which state the wave came
            // from.
            _previousState = x.PrevState;

            switch (x.Fsm.Current)
            {
                case CompressionStackState.Initial:
                    _compressionStackView.HideAll();
                    break;
                case CompressionStackState.Top:
                    OnEnterTopTarget();
                    break;
                case CompressionStackState.Bottom:
                    OnEnterBottomTarget();
                    break;
                case CompressionStackState.TooDeep:
                    OnEnterTooDeepTarget();
                    break;
                case CompressionStackState.MovingSlide:
                    OnEnterSlideAbleArea();
                    break;
                default:
                    Console.WriteLine($"State {x.Fsm.Current} not found.");
                    break;
            }
        }

        private void _onExitState(FsmExitArgs<CompressionStackState, WaveStateEvent> x)
        {
            // Recorded before dispatch so the Exit handlers can tell which state the wave is
            // heading to.
            _nextState = x.NextState;

            switch (x.Fsm.Current)
            {
                case CompressionStackState.Top:
                    OnExitingTopTarget();
                    break;
                case CompressionStackState.Bottom:
                    OnExitingBottomTarget();
                    break;
                case CompressionStackState.TooDeep:
                    OnExitingTooDeepTarget();
                    break;
                case CompressionStackState.MovingSlide:
                    OnExitingSlideAbleArea();
                    break;
                case CompressionStackState.Initial:
                    break;
                default:
                    Console.WriteLine($"State {x.Fsm.Current} not found.");
                    break;
            }
        }

        private void OnEnterBottomTarget()
        {
            // Coming back up from TooDeep does not mark the bottom as achieved again.
            if (_previousState == CompressionStackState.TooDeep)
            {
                return;
            }
            _compressionStackView.AchievedBottomTarget(true);
            _compressionStackView.ActivateBottomTarget(false);
        }

        private void OnExitingBottomTarget()
        {
            _compressionStackView.ActivateBottomTarget(false);
            _compressionStackView.AchievedBottomTarget(false);

            // The historic bottom marker is kept only when the bottom was passed without going too
            // deep on the way in or out.
            if (_previousState == CompressionStackState.TooDeep || _nextState == CompressionStackState.TooDeep)
            {
                _compressionStackView.HistoricBottomTarget(false);
            }
            else
            {
                _compressionStackView.HistoricBottomTarget(true);
            }
        }

        private void OnEnterTooDeepTarget()
        {
            _compressionStackView.TooDeepBar(true);
        }

        private void OnExitingTooDeepTarget()
        {
            _compressionStackView.TooDeepBar(false);
        }

        private void OnEnterTopTarget()
        {
            // The first arrival at Top from Initial shows no achieved marker; only a return from
            // the slider area does.
            if (_previousState == CompressionStackState.Initial)
            {
                return;
            }

            _compressionStackView.AchievedTopTarget(true);
            _compressionStackView.ActivateTopTarget(false);
        }

        private void OnExitingTopTarget()
        {
            _compressionStackView.AchievedTopTarget(false);
            _compressionStackView.ActivateTopTarget(false);
            // A historic top marker is left unless this Top visit started from Initial.
            _compressionStackView.HistoricTopTarget(_previousState != CompressionStackState.Initial);
        }

        private void OnEnterSlideAbleArea()
        {
            _compressionStackView.CompressionSliderVisibility(true);
            _compressionStackView.ActivateTopTarget(false);
        }

        private void OnExitingSlideAbleArea()
        {
            // Highlights the target the wave is moving into. Every other destination only logs.
            switch (_nextState)
            {
                case CompressionStackState.Top:
                    _compressionStackView.ActivateTopTarget(true);
                    break;
                case CompressionStackState.Bottom:
                    _compressionStackView.ActivateBottomTarget(true);
                    break;
                case CompressionStackState.Initial:
                case CompressionStackState.TooDeep:
                case CompressionStackState.MovingSlide:
                    Console.WriteLine("State ignored");
                    break;
                default:
                    Console.WriteLine($"State {_nextState} not found.");
                    break;
            }

            // The slider is hidden on every exit from MovingSlide, whatever the destination.
            _compressionStackView.CompressionSliderVisibility(false);
        }

        /// <summary>
        /// Runs while in MovingSlide near LowerLimit. It highlights the bottom target and clears
        /// its historic marker.
        /// </summary>
        private void WaveAtBottomTargetTransition()
        {
            _compressionStackView.ActivateBottomTarget(true);
            _compressionStackView.HistoricBottomTarget(false);
        }

        private void WaveAtTopTargetTransition()
        {
            _compressionStackView.ActivateTopTarget(true);
            _compressionStackView.HistoricTopTarget(false);
        }

        /// <summary>
        /// Runs when the wave returns to the open slider area, so neither transition highlight
        /// stays lit.
        /// </summary>
        private void HideTransitionTargets()
        {
            _compressionStackView.ActivateBottomTarget(false);
            _compressionStackView.ActivateTopTarget(false);
        }

        private void ShowTooShallowIndicators(int warning)
        {
            // A nonzero level shows the arrow and zero hides it. The other arrows are cleared so
            // at most one is visible.
            _compressionStackView.BottomArrow(warning != 0);
            _compressionStackView.TooDeepArrow(false);
            _compressionStackView.TopArrow(false);
        }

        private void ShowIncompleteReleaseIndicators(int warning)
        {
            _compressionStackView.TopArrow(warning != 0);
            _compressionStackView.BottomArrow(false);
            _compressionStackView.TooDeepArrow(false);

            // Incomplete release also clears the historic top marker, whatever the level.
            _compressionStackView.HistoricTopTarget(false);
        }

        private void ShowTooDeepIndicators(int warning)
        {
            _compressionStackView.TooDeepArrow(warning != 0);
            _compressionStackView.TopArrow(false);
            _compressionStackView.BottomArrow(false);
        }

        /// <summary>
        /// Transition table. Start moves only Initial to Top. Every state returns to Initial on
        /// WaveInactivity. TooDeep is reachable only from Bottom and leads back only to Bottom.
        /// Bottom and Top are reached from MovingSlide.
        /// </summary>
        private IStateMachine<CompressionStackState, WaveStateEvent> InitiateStateMachine()
        {
            var machine = new FsmBuilder<CompressionStackState, WaveStateEvent>(CompressionStackState.Initial)
                    .State(CompressionStackState.Initial)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(WaveStateEvent.Start).JumpTo(CompressionStackState.Top)

                .State(CompressionStackState.Top)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(WaveStateEvent.WaveAtSliderArea).JumpTo(CompressionStackState.MovingSlide)
                    .On(WaveStateEvent.WaveInactivity).JumpTo(CompressionStackState.Initial)

                .State(CompressionStackState.MovingSlide)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(WaveStateEvent.WaveAtBottomTarget).JumpTo(CompressionStackState.Bottom)
                    .On(WaveStateEvent.WaveAtTopTarget).JumpTo(CompressionStackState.Top)
                    .On(WaveStateEvent.WaveAtSliderArea).Execute(x =>
                    {
                        // The three Execute handlers keep the machine in MovingSlide and only
                        // change target highlights.
                        HideTransitionTargets();
                        return null;
                    })
                    .On(WaveStateEvent.WaveAtTopTransition).Execute(x =>
                    {
                        WaveAtTopTargetTransition();
                        return null;
                    })
                    .On(WaveStateEvent.WaveAtBottomTransition).Execute(x =>
                    {
                        WaveAtBottomTargetTransition();
                        return null;
                    })
                    .On(WaveStateEvent.WaveInactivity).JumpTo(CompressionStackState.Initial)

                .State(CompressionStackState.Bottom)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(WaveStateEvent.WaveAtTooDeep).JumpTo(CompressionStackState.TooDeep)
                    .On(WaveStateEvent.WaveAtSliderArea).JumpTo(CompressionStackState.MovingSlide)
                    .On(WaveStateEvent.WaveInactivity).JumpTo(CompressionStackState.Initial)

                .State(CompressionStackState.TooDeep)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(WaveStateEvent.WaveAtBottomTarget).JumpTo(CompressionStackState.Bottom)
                    .On(WaveStateEvent.WaveInactivity).JumpTo(CompressionStackState.Initial)

                .Build();

            return machine;
        }

        private bool IsWaveAtTooDeepTarget(double value)
        {
            return value > _limits.UpperLimit;
        }

        private bool IsWaveAtBottomTarget(double value)
        {
            // UpperLimit itself counts as bottom target; only values strictly above it count as
            // too deep.
            return value >= _limits.LowerLimit + TransitionInterval && value <= _limits.UpperLimit;
        }

        private bool IsWaveAtSlideAbleArea(double value)
        {
            // The slider band stops half an interval short of each limit, leaving room for the
            // transition bands.
            return value >= _limits.MinimumValueForEventDetection + TransitionInterval && value < _limits.LowerLimit - TransitionInterval;
        }

        private bool IsAtTopTransition(double value)
        {
            return value >= _limits.MinimumValueForEventDetection - TransitionInterval && value < _limits.MinimumValueForEventDetection + TransitionInterval;
        }

        private bool IsAtBottomTransition(double value)
        {
            return value >= _limits.LowerLimit - TransitionInterval && value < _limits.LowerLimit + TransitionInterval;
        }

        private bool IsWaveAtTopTarget(double value)
        {
            return value < _limits.MinimumValueForEventDetection - TransitionInterval;
        }

        private bool IsWaveStart(double value)
        {
            // Uses the same threshold as IsWaveAtTopTarget and also requires the machine to be in
            // Initial.
            return value < _limits.MinimumValueForEventDetection - TransitionInterval &&
                   _compressionFsm.Current == CompressionStackState.Initial;
        }

        private Tuple<double, double> CalculateFitLine()
        {
            // Relates MinimumValueForEventDetection and LowerLimit to the view's start and
            // bottom-target percentages.
            return MathUtils.CalculateTrendCurve(_limits.MinimumValueForEventDetection, _limits.LowerLimit, _compressionStackView.StartLimitInPercentage, _compressionStackView.BottomTargetLimitInPercentage);
        }

        private void RecalculateTrendLine()
        {
            _remapEquation = CalculateFitLine();
        }

        private double RemapWaveValue(double value)
        {
            // Gives a percentage from value times slope plus intercept, then scales it to the view
            // height. For example, intercept 10, slope 1.5 and value 20 give 40 percent, which is
            // 120 for a ChildHeight of 300.
            return (value * _remapEquation.Item2 + _remapEquation.Item1) * _compressionStackView.ChildHeight / 100.0;
        }
    }
}
