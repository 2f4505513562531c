/*
 * Drives a rate gauge in two directions: a numeric value is mapped through three straight-line
 * segments to a needle angle, and a needle angle is sorted into a section that triggers a
 * four-state machine. The machine's enter and exit handlers turn the needle, dot and target images
 * on the view on or off. SetLimits must run first, because it builds the three line equations that
 * both UpdateNeedlePositionOnValueChange and the rotation classifier read. Inactivity notices send
 * the machine back to Inactive.
 */
using System;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Utils;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.FiniteStateMachine;
using RandomSolutions;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.View
{
    public class RateStackController : IRateStackController
    {
        #region Fields

        private readonly IRateStackView _rateStackView;
        
        #endregion
        
        #region Limits Fields

        /// <summary>
        /// _limits starts as a default Limits, but the three equations below stay null until
        /// SetLimits runs.
        /// </summary>
        private ILimits _limits = new Limits();
        /// <summary>
        /// Each equation is used as angle = value * Item2 + Item1, so Item2 acts as the slope and
        /// Item1 as the offset.
        /// </summary>
        private Tuple<double, double> _lowerSectionRemapEquation;

        private Tuple<double, double> _midSectionRemapEquation;

        private Tuple<double, double> _endSectionRemapEquation;
        
        #endregion
        
        #region State Machine

        /// <summary>
        /// Events of type RateValueStates drive the transitions between RateStackStates; the
        /// machine is built once, in the constructor.
        /// </summary>
        private readonly IStateMachine<RateStackStates, RateValueStates> _rateFsm;
        
        #endregion

        public RateStackController(IRateStackView rateStackView)
        {
            _rateStackView = rateStackView;
            // The machine is built after _rateStackView is assigned, because its handlers write to
            // the view.
            _rateFsm = InitiateStateMachine();
        }

        private Tuple<double, double> CalculateFitLine(int zero, int sectionEnd, int zeroAngle, int endSectionAngle)
        {
            var fitLine = MathUtils.CalculateTrendCurve(zero, sectionEnd, zeroAngle, endSectionAngle);
            return fitLine;
        }

        public void SetLimits(ILimits limits)
        {
            _limits = limits;

            // The segments ask for angles 0–45 over 0..LowerLimit, 45–135 over
            // LowerLimit..UpperLimit, and 135–180 over UpperLimit..UpperLimit+LowerLimit. For
            // example, limits of 100 and 120 give value ranges 0..100, 100..120 and 120..220.
            _lowerSectionRemapEquation = CalculateFitLine(zero: 0, sectionEnd: _limits.LowerLimit, zeroAngle: 0, endSectionAngle: 45);
            
            _midSectionRemapEquation = CalculateFitLine(zero: _limits.LowerLimit, sectionEnd: _limits.UpperLimit, zeroAngle: 45, endSectionAngle: 135);

            // The end segment is LowerLimit wide, the same width as the lower segment.
            _endSectionRemapEquation = CalculateFitLine(zero: _limits.UpperLimit, sectionEnd: _limits.UpperLimit + _limits.LowerLimit, zeroAngle: 135, endSectionAngle: 180);
        }
        
        /// <summary>
        /// This only classifies the angle and triggers the machine; it never moves the needle.
        /// </summary>
        public void OnNeedleRotation(double angleValue)
        {
            OnRotationTriggerFSMMachine(angleValue);
        }

        public void UpdateNeedlePositionOnValueChange(double value)
        {
            // Values past the end segment, such as anything over 220 for limits 100/120, are
            // dropped, and the needle keeps its last angle.
            if (value > _limits.UpperLimit + _limits.LowerLimit)
            {
                return;
            }

            double angle;

            // The lower equation covers everything below LowerLimit, negatives included. A value
            // equal to either limit falls into the middle segment.
            if (value < _limits.LowerLimit)
            {
                angle = value * _lowerSectionRemapEquation.Item2 + _lowerSectionRemapEquation.Item1;
            }
            else if (value >= _limits.LowerLimit && value <= _limits.UpperLimit)
            {
                angle = value * _midSectionRemapEquation.Item2 + _midSectionRemapEquation.Item1;
            }
            else
            {
                angle = value * _endSectionRemapEquation.Item2 + _endSectionRemapEquation.Item1;
            }
            
            _rateStackView.RotateNeedleTo(angle);
        }
        
        public void OnInactivityReceived()
        {
            // This moves Bottom, Middle or Top to Inactive; the Inactive state itself declares no
            // transition for this event.
            _rateFsm.Trigger(RateValueStates.Inactive);
        }
        
        #region StateMachine

        /// <summary>
        /// Shows the parts for the state just entered. Each case pairs with _onExitState, which
        /// turns off what this case turned on; for example, Middle hides the needle dot here and
        /// shows it again on exit.
        /// </summary>
        private void _onEnterState(FsmEnterArgs<RateStackStates, RateValueStates> x)
        {
            switch (x.Fsm.Current)
            {
                case RateStackStates.Inactive:
                    _rateStackView.ActivateNeedle(false);
                    _rateStackView.ActivateNeedleDot(true);
                    _rateStackView.ActivateGoodTarget(false);
                    break;
                case RateStackStates.Top:
                    _rateStackView.ActivateNeedle(true);
                    _rateStackView.ActivateTopTarget(true);
                    _rateStackView.ActivateNeedleDot(true);
                    break;
                case RateStackStates.Bottom:
                    _rateStackView.ActivateNeedle(true);
                    _rateStackView.ActivateBottomTarget(true);
                    _rateStackView.ActivateNeedleDot(true);
                    break;
                case RateStackStates.Middle:
                    _rateStackView.ActivateGoodTarget(true);
                    _rateStackView.ActivateNeedle(true);
                    _rateStackView.ActivateNeedleDot(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Undoes the current state's enter visuals so the next enter handler starts from a known
        /// set. Top and Bottom only drop their own target, and Inactive brings the needle back.
        /// </summary>
        private void _onExitState(FsmExitArgs<RateStackStates, RateValueStates> x)
        {
            switch (x.Fsm.Current)
            {
                case RateStackStates.Inactive:
                    _rateStackView.ActivateNeedleDot(false);
                    _rateStackView.ActivateNeedle(true);
                    break;
                case RateStackStates.Top:
                    _rateStackView.ActivateTopTarget(false);
                    break;
                case RateStackStates.Bottom:
                    _rateStackView.ActivateBottomTarget(false);
                    break;
                case RateStackStates.Middle:
                    _rateStackView.ActivateNeedleDot(true);
                    _rateStackView.ActivateGoodTarget(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private IStateMachine<RateStackStates, RateValueStates> InitiateStateMachine()
        {
            // The machine starts in Inactive. Each state wires the same two handlers and can jump
            // to every other section state, while Inactive is reached only through the Inactive
            // event.
            var fsm = new FsmBuilder<RateStackStates, RateValueStates>(RateStackStates.Inactive)
                .State(RateStackStates.Inactive)
                .OnEnter(_onEnterState)
                .OnExit(_onExitState)
                .On(RateValueStates.AtEndSection).JumpTo(RateStackStates.Top)
                .On(RateValueStates.AtLowerSection).JumpTo(RateStackStates.Bottom)
                .On(RateValueStates.AtMiddleSection).JumpTo(RateStackStates.Middle)
                .State(RateStackStates.Bottom)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(RateValueStates.AtMiddleSection).JumpTo(RateStackStates.Middle)
                    .On(RateValueStates.AtEndSection).JumpTo(RateStackStates.Top)
                    .On(RateValueStates.Inactive).JumpTo(RateStackStates.Inactive)
                .State(RateStackStates.Middle)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(RateValueStates.AtLowerSection).JumpTo(RateStackStates.Bottom)
                    .On(RateValueStates.AtEndSection).JumpTo(RateStackStates.Top)
                    .On(RateValueStates.Inactive).JumpTo(RateStackStates.Inactive)
                .State(RateStackStates.Top)
                    .OnEnter(_onEnterState)
                    .OnExit(_onExitState)
                    .On(RateValueStates.AtLowerSection).JumpTo(RateStackStates.Bottom)
                    .On(RateValueStates.AtMiddleSection).JumpTo(RateStackStates.Middle)
                    .On(RateValueStates.Inactive).JumpTo(RateStackStates.Inactive)
                .Build();

            return fsm;
        }

        /// <summary>
        /// Compares the angle with the angles the equations give at the limits; for example, the
        /// lower equation evaluated at LowerLimit marks the lower/middle boundary.
        /// </summary>
        private void OnRotationTriggerFSMMachine(double angleValue)
        {
            RateValueStates state;

            // A zero or negative angle counts as inactive before any section test runs.
            if (angleValue <= 0)
            {
                state = RateValueStates.Inactive;
            }
            else if (angleValue < (_limits.LowerLimit * _lowerSectionRemapEquation.Item2 + _lowerSectionRemapEquation.Item1))
            {
                state = RateValueStates.AtLowerSection;
            }
            else if (angleValue >= _limits.LowerLimit * _midSectionRemapEquation.Item2 + _midSectionRemapEquation.Item1 
                     && angleValue <= _limits.UpperLimit * _midSectionRemapEquation.Item2 + _midSectionRemapEquation.Item1)
            {
                state = RateValueStates.AtMiddleSection;
            }
            else
            {
                // Everything else counts as the end section, including angles above the top of the
                // middle segment.
                state = RateValueStates.AtEndSection;
            }

            _rateFsm.Trigger(state);
        }
        
        #endregion StateMachine
    }
}
