/*
 * Turns a stream of ventilation wave values into a bar on the view. Values below the detection
 * minimum are ignored, the first qualifying value of a cycle creates the bar, and each value is
 * sorted into a section that triggers a four-state machine before the value is passed to the view.
 * When a ventilation completes, the bar is colored by the state the machine ended in, and the
 * creation flag is cleared so the next wave creates a new bar. SetLimits must be called before any
 * wave value arrives.
 */
using System;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.FiniteStateMachine;
using RandomSolutions;
using SkiaSharp;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.View
{
    public class VentilationViewController : IVentilationViewController
    {
        private readonly IVentilationStackView _ventilationView;
        /// <summary>
        /// Null until SetLimits runs, and every method that reads it depends on that call having
        /// happened first.
        /// </summary>
        private ILimits _limits;
        private readonly IStateMachine<VentilationStackStates, VentilationWaveState> _ventilationFsm;
        /// <summary>
        /// Set by the first qualifying value of a cycle and cleared in OnVentilationCompleteEvent,
        /// so each cycle creates one bar.
        /// </summary>
        private bool _isVentBarCreated;

        public VentilationViewController(IVentilationStackView ventilationView)
        {
            _ventilationView = ventilationView;
            _ventilationFsm = InitiateStateMachine();
        }

        public void SetLimits(ILimits limits)
        {
            _limits = limits;
            _ventilationView.SetLimitsForBackground(limits);
        }

        public void UpdateOnVentilationWave(double value)
        {
            if (value < _limits.MinimumValueForEventDetection)
            {
                return;
            }

            // The int cast truncates, so 5.9 is compared as 5. The early return above has already
            // ensured that value is at least the minimum.
            if ((int)value >= _limits.MinimumValueForEventDetection && _isVentBarCreated == false)
            {
                _ventilationView.CreateVentilationBar();
                _isVentBarCreated = true;
            }
            
            // Example with minimum 5, lower 10 and upper 20: 15 gives middle (both limits are
            // inclusive), 25 gives top, 7 gives lower, and exactly 5 gives Inactive, which returns
            // the machine to Initial.
            if (value >= _limits.LowerLimit && value <= _limits.UpperLimit)
            {
                _ventilationFsm.Trigger(VentilationWaveState.AtMiddleSection);
            }
            else if (value > _limits.UpperLimit)
            {
                _ventilationFsm.Trigger(VentilationWaveState.AtTopSection);
            }
            else if (value < _limits.LowerLimit && value > _limits.MinimumValueForEventDetection)
            {
                _ventilationFsm.Trigger(VentilationWaveState.AtLowerSection);
            }
            else
            {
                _ventilationFsm.Trigger(VentilationWaveState.Inactive);
            }    
         
            // The view receives the value after the trigger, so any Top color set on enter is
            // already in place.
            _ventilationView.SetWaveValue(value);
        }

        /// <summary>
        /// The machine is not reset here; it stays in its last state until a later value triggers
        /// another transition.
        /// </summary>
        public void OnVentilationCompleteEvent()
        {
            _isVentBarCreated = false;
            // Bottom and Top share one color and Middle has another. A cycle that never left
            // Initial gets a transparent bar.
            switch (_ventilationFsm.Current)
            {
                case VentilationStackStates.Initial:
                    _ventilationView.SetBarColorTo(SKColors.Transparent);
                    break;
                
                case VentilationStackStates.Bottom:
                case VentilationStackStates.Top:
                    _ventilationView.SetBarColorTo(SKColor.Parse("#EC6F11"));
                    break; 
                
                case VentilationStackStates.Middle:
                    _ventilationView.SetBarColorTo(SKColor.Parse("#419D55"));
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #region State Machine

        /// <summary>
        /// Only entering Top does anything: it recolors the bar at once with the same color
        /// OnVentilationCompleteEvent uses for Top. The other states leave coloring to the
        /// completion event.
        /// </summary>
        private void _onEnterState(FsmEnterArgs<VentilationStackStates, VentilationWaveState> x)
        {
            switch (x.Fsm.Current)
            {
                case VentilationStackStates.Initial:
                    break;
                case VentilationStackStates.Bottom:
                    break;
                case VentilationStackStates.Middle:
                    break;
                case VentilationStackStates.Top:
                    _ventilationView.SetBarColorTo(SKColor.Parse("#EC6F11"));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private IStateMachine<VentilationStackStates, VentilationWaveState> InitiateStateMachine()
        {
            // The machine starts in Initial, and only Inactive events lead back to it. No exit
            // handlers are registered.
            var fsm = new FsmBuilder<VentilationStackStates, VentilationWaveState>(VentilationStackStates.Initial)
                .State(VentilationStackStates.Initial)
                    .OnEnter(_onEnterState)
                    .On(VentilationWaveState.AtTopSection).JumpTo(VentilationStackStates.Top)
                    .On(VentilationWaveState.AtLowerSection).JumpTo(VentilationStackStates.Bottom)
                    .On(VentilationWaveState.AtMiddleSection).JumpTo(VentilationStackStates.Middle)
                .State(VentilationStackStates.Bottom)
                    .OnEnter(_onEnterState)
                    .On(VentilationWaveState.AtMiddleSection).JumpTo(VentilationStackStates.Middle)
                    .On(VentilationWaveState.AtTopSection).JumpTo(VentilationStackStates.Top)
                    .On(VentilationWaveState.Inactive).JumpTo(VentilationStackStates.Initial)
                .State(VentilationStackStates.Middle)
                    .OnEnter(_onEnterState)
                    .On(VentilationWaveState.AtLowerSection).JumpTo(VentilationStackStates.Bottom)
                    .On(VentilationWaveState.AtTopSection).JumpTo(VentilationStackStates.Top)
                    .On(VentilationWaveState.Inactive).JumpTo(VentilationStackStates.Initial)
                .State(VentilationStackStates.Top)
                    .OnEnter(_onEnterState)
                    .On(VentilationWaveState.AtLowerSection).JumpTo(VentilationStackStates.Bottom)
                    .On(VentilationWaveState.AtMiddleSection).JumpTo(VentilationStackStates.Middle)
                    .On(VentilationWaveState.Inactive).JumpTo(VentilationStackStates.Initial)
                .Build();

            return fsm;
        }

        #endregion State Machine
    }
}
