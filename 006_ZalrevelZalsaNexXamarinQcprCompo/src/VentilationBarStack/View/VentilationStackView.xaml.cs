/*
 * Shows the most recent ventilations as SkiaSharp bars in a grid that scroll left as new ones
 * arrive, drawn over a Background that shades the limits band. The bindable properties pass rising
 * ventilation values, true completion flags and new limits to a VentilationViewController built
 * with this view. CreateVentilationBar pushes existing bars left, adds a new bar at the front of
 * _barList and the grid, and removes the oldest bar once three are held. SetWaveValue resizes the
 * front bar and steps it inward. Changes to _barList are made under _lockObj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.ViewComponents;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.VentilationBarStack.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VentilationStackView : ContentView, IVentilationStackView
    {
        #region -BindableProperties [NO REGIONO SINCE THIS IS THE PUBLIC API]-

        private const float StackWidthHeightRatio = 16f / 30;
        private ILimits _limits;

        public static readonly BindableProperty VentilationValueProperty = BindableProperty.Create(
            propertyName: nameof(VentilationValue),
            returnType: typeof(double),
            declaringType: typeof(VentilationStackView),
            defaultValue: 0.0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnVentilationValueChanged);

        /// <summary>
        /// Only increases are forwarded: 0.2 then 0.5 reaches the controller, but 0.5 then 0.3 is
        /// ignored. A missing Limits is logged and the value is dropped.
        /// </summary>
        private static void OnVentilationValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((double)newValue <= (double)oldValue)
                return;

            if (((VentilationStackView) bindable).Limits == null)
            {
                Common.Logging.Logging.Error("RateStackView", "Limits can not be null, please create new Limits()");
                return;
            }
            
            ((VentilationStackView) bindable)._controller.UpdateOnVentilationWave((double) newValue);
        }
        
        // ReSharper disable once ArrangeTypeModifiers
        public double VentilationValue
        {
            get => (double)GetValue(VentilationValueProperty);
            set => SetValue(VentilationValueProperty, value);
        }

        public static readonly BindableProperty VentilationCompleteProperty = BindableProperty.Create(
            propertyName: nameof(VentilationComplete),
            returnType: typeof(bool),
            declaringType: typeof(VentilationStackView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnVentilationCompleteEvent);

        /// <summary>
        /// Only a change to true reaches the controller; setting the flag back to false does
        /// nothing.
        /// </summary>
        private static void OnVentilationCompleteEvent(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue) ((VentilationStackView) bindable)._controller.OnVentilationCompleteEvent();
        }
        // ReSharper disable once UnusedMember.Global
        public bool VentilationComplete
        {
            get => (bool)GetValue(VentilationCompleteProperty);
            set => SetValue(VentilationCompleteProperty, value);
        }
        
        /// <summary>
        /// No default value is given, so Limits starts as null until bound or set.
        /// </summary>
        public static readonly BindableProperty LimitsProperty = BindableProperty.Create(
            propertyName: nameof(Limits),
            returnType: typeof(ILimits),
            declaringType: typeof(VentilationStackView),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnLimitsChanged);
        
        /// <summary>
        /// The new value is forwarded as is, including null.
        /// </summary>
        private static void OnLimitsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((VentilationStackView) bindable)._controller.SetLimits((ILimits) newValue);
        }
        
        // ReSharper disable once ArrangeTypeModifiers
        public ILimits Limits
        {
            get => (ILimits)GetValue(LimitsProperty);
            set => SetValue(LimitsProperty, value);
        }

        #endregion -BindableProperties [NO REGIONO SINCE THIS IS THE PUBLIC API]- 
        
        private readonly VentilationViewController _controller;
        #region -Components-
        /// <summary>
        /// Fraction of the grid width that a bar's translation reaches on the last entrance step of
        /// AnimateBarEntrance.
        /// </summary>
        private const float BarFinalEntrancePosition = - 7f / 48;
        /// <summary>
        /// Fraction of the grid width that a newly created bar starts translated by.
        /// </summary>
        private const float BarInitialEntrancePosition = - 1f / 96;
        private const double TranslationFactor = 1.0 / 2;

        private const int NumberOfBarsInTheView = 3;
        
        /// <summary>
        /// The front of the list holds the newest bar, and the last node holds the oldest one.
        /// </summary>
        private readonly LinkedList<Bar> _barList = new LinkedList<Bar>();
        #endregion

        public VentilationStackView()
        {
            InitializeComponent();
            BaseGridView.SetComponentRatio(StackWidthHeightRatio);
            SizeChanged += OnSizeChanged;
            _controller = new VentilationViewController(this);
        }

        /// <summary>
        /// The limits are kept for bars created afterwards, so bars that already exist keep the
        /// limits they were given.
        /// </summary>
        public void SetLimitsForBackground(ILimits limits)
        {
            _limits = limits;
            Background.Limits = limits;
            Background.InvalidateSurface();
        }
        
        /// <summary>
        /// When the child grid is wider than 16/30, each bar's translation is scaled by 16/30
        /// divided by the ratio, and that ratio is remembered. Otherwise, the remembered ratio
        /// undoes the earlier scaling. For example, a ratio of 1.0667 halves -100 to -50. A later
        /// ratio of 0.5333 doubles it back to -100, and the remembered ratio is then reset so that
        /// further narrow events leave the translations unchanged.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            var ratio = BaseGridView.ChildGrid.Width / BaseGridView.ChildGrid.Height;
            _barList.ForEach(b =>
            {
                double translation;
                if (ratio > StackWidthHeightRatio)
                {
                    translation = b.TranslationValue * (StackWidthHeightRatio / ratio);
                    _previousRatio = ratio;
                }
                else
                {
                    translation = b.TranslationValue * (_previousRatio / StackWidthHeightRatio);
                }
                b.TranslationValue = translation;
                b.InvalidateSurface();
                Console.WriteLine($"Ratio: {ratio}");
                Console.WriteLine($"Stack Ratio: {StackWidthHeightRatio}");
            });
            if (ratio <= StackWidthHeightRatio)
                _previousRatio = StackWidthHeightRatio;
        }

        /// <summary>
        /// Only the newest bar is updated. With an empty list, nothing happens.
        /// </summary>
        public void SetWaveValue(double value)
        {
            var bar = _barList?.FirstOrDefault();
            if (bar == null)
                return;
            
            bar.UpdateBarHeight(value);
            AnimateBarEntrance(bar);
        }

        public async void CreateVentilationBar()
        {
            // Each new bar restarts its entrance at step 4.
            ResetEntranceStep();
            DoPushTranslation();
      
            var nextBar = CreateBar();
            BaseGridView.Children.Add(nextBar);
            
            lock(_lockObj) 
                _barList?.AddFirst(nextBar);

            // Removal starts when the list reaches three bars, so two remain once the exit
            // animation has finished.
            if (_barList?.Count < NumberOfBarsInTheView)
                return;
            
            await AnimateExitOfLastBar();
            RemoveLastBar();
        }
        
        public void SetBarColorTo(SKColor color)
        {
            _barList.FirstOrDefault()?.SetBarColor(color);
        }

        /// <summary>
        /// The list is copied so that the iteration does not run over the list itself. Every
        /// existing bar is animated over 100 ms to minus half the grid width, and that target is
        /// also stored in TranslationValue so that resize scaling and repaints use it.
        /// </summary>
        private void DoPushTranslation()
        {
            var barListCopy = new LinkedList<Bar>(_barList);
            barListCopy.ForEach(b =>
            {
                lock(_lockObj)
                {
                    b.TranslateTo(-TranslationFactor * BaseGridView.ChildGrid.Width, 0, 100);
                    b.TranslationValue = - TranslationFactor * BaseGridView.ChildGrid.Width;
                }
            });
        }
        
        private void ResetEntranceStep() => _stepPosition = 4f;

        private void RemoveLastBar()
        {
            BaseGridView.Children.Remove(_barList.Last());
            lock(_lockObj)
                _barList?.RemoveLast();
        }

        /// <summary>
        /// The oldest bar fades to 0.6 opacity in 50 ms and then slides a full grid width to the
        /// left in 250 ms. Its translation is recorded after the slide.
        /// </summary>
        private async Task AnimateExitOfLastBar()
        {
            var lastBar =  _barList?.LastOrDefault();
            if (lastBar == null)
            {
                return;
            }

            await lastBar.FadeTo(0.6, 50);
            await lastBar.TranslateTo(-BaseGridView.ChildGrid.Width, 0, 250);
                
            lastBar.TranslationValue = -BaseGridView.ChildGrid.Width;
        }

        private Bar CreateBar()
        {
            return new Bar
            {
                Limits = _limits,
                TranslationValue = BarInitialEntrancePosition * BaseGridView.ChildGrid.Width
            };
        }
        
        /// <summary>
        /// Successive calls divide the final position by 4, 3, 2 and 1. With a width of 480 this
        /// gives -17.5, -23.3, -35 and -70. After four calls _stepPosition is 0 and further calls
        /// change nothing until ResetEntranceStep runs. Bar copies TranslationValue into
        /// TranslationX when it paints.
        /// </summary>
        private void AnimateBarEntrance(Bar currentBar)
        {
            if (_stepPosition < 1)
                return;
                
            currentBar.TranslationValue = BarFinalEntrancePosition * BaseGridView.ChildGrid.Width / _stepPosition;
            _stepPosition--;
        }
        
        #region for optimization
        /// <summary>
        /// Counts down the remaining entrance steps for the current front bar.
        /// </summary>
        private float _stepPosition = 4;
        /// <summary>
        /// Holds the last wide ratio seen by OnSizeChanged, used to reverse its scaling. It starts
        /// at 1.
        /// </summary>
        private double _previousRatio = 1;
        private readonly object _lockObj = new object();
        #endregion
    }
}
