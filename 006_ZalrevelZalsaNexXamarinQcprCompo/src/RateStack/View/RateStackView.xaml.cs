/*
 * Shows a rate gauge whose needle and target markers are driven by a controller. Changes to the
 * value, limits and inactivity properties are passed to the controller built in the constructor.
 * The controller calls back into the view's rotate and show/hide methods. Limits must be set
 * before a rate value; otherwise the value change is only logged and dropped. After each animated
 * rotation, the view reports the needle's final angle back to the controller.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.RateStack.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RateStackView : ContentView, IRateStackView
    {
        /// <summary>
        /// Two-way bound with a default of 0.0; every change runs OnRateChanged.
        /// </summary>
        public static readonly BindableProperty RateValueProperty =
            BindableProperty.Create(nameof(RateValue), typeof(double), typeof(RateStackView), 0.0, BindingMode.TwoWay, propertyChanged: OnRateChanged);

        public static readonly BindableProperty RateLimitsProperty =
            BindableProperty.Create(nameof(RateLimits), typeof(ILimits), typeof(RateStackView), null, BindingMode.TwoWay, propertyChanged: OnLimitsChanged);

        public static readonly BindableProperty InactivityProperty = BindableProperty.Create(
            propertyName: nameof(Inactivity),
            returnType: typeof(bool),
            declaringType: typeof(RateStackView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnInactivityChanged);
        
        /// <summary>
        /// The default comes from DurationNeedleRotationAnimation, so needle rotations last 250 ms
        /// unless a binding sets another time.
        /// </summary>
        public static readonly BindableProperty AnimationTimeProperty = BindableProperty.Create(
            propertyName: nameof(AnimationTime),
            returnType: typeof(uint),
            declaringType: typeof(RateStackView),
            defaultValue: (uint)DurationNeedleRotationAnimation,
            defaultBindingMode: BindingMode.TwoWay);
        
        /// <summary>
        /// Width-to-height ratio given to the base grid so the gauge keeps its proportions when
        /// resized.
        /// </summary>
        const float StackWidthHeightRatio = 1.7073171f;
        /// <summary>
        /// Vertical anchor as a fraction of the needle's height, so the needle pivots about this
        /// point rather than its middle.
        /// </summary>
        const float NeedleRotationPointToNeedleHeightRatio = 0.8095238f;
        const int DurationNeedleRotationAnimation = 250;

        readonly IRateStackController _controller;

        public RateStackView()
        {
            InitializeComponent();

            _controller = new RateStackController(rateStackView:this);

            SizeChanged += OnSizeChanged;
            BaseGridView.SetComponentRatio(StackWidthHeightRatio);
        }

        private static void OnRateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A value set while RateLimits is null never reaches the controller. It is also not
            // replayed when limits arrive later, because OnLimitsChanged forwards only the limits.
            if (((RateStackView)bindable).RateLimits == null)
            {
                Common.Logging.Logging.Error(nameof(RateStackView), "Limits can not be null, please create new Limits()", method:nameof(OnRateChanged));
                return;
            }

            ((RateStackView)bindable)._controller.UpdateNeedlePositionOnValueChange((double)newValue);
        }

        public double RateValue
        {
            get => (double)GetValue(RateValueProperty);
            set => SetValue(RateValueProperty, value);
        }

        private static void OnLimitsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Reassigning the same limits instance does not reach the controller.
            if (oldValue == newValue) return;
            ((RateStackView)bindable)._controller.SetLimits((ILimits)newValue);
        }

        public ILimits RateLimits
        {
            get => (ILimits)GetValue(RateLimitsProperty);
            set => SetValue(RateLimitsProperty, value);
        }

        public uint AnimationTime
        {
            get => (uint)GetValue(AnimationTimeProperty);
            set => SetValue(AnimationTimeProperty, value);
        }

        private static void OnInactivityChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a change to true is forwarded; switching back to false does nothing here.
            if ((bool)newValue)
                ((RateStackView)bindable)._controller.OnInactivityReceived();
        }

        public bool Inactivity
        {
            get => (bool)GetValue(InactivityProperty);
            set => SetValue(InactivityProperty, value);
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Re-applied on every size change so the needle always rotates about the same relative
            // pivot.
            RateNeedle.AnchorY = NeedleRotationPointToNeedleHeightRatio;
        }

        /// <summary>
        /// Returns to the caller at the first await. When the animation ends, even if it was cut
        /// short, the needle's actual Rotation is passed to the controller.
        /// </summary>
        public async void RotateNeedleTo(double angle)
        {
            await RateNeedle.RotateTo(angle, AnimationTime);
            _controller.OnNeedleRotation(RateNeedle.Rotation);
        }

        /// <summary>
        /// Called by the controller through IRateStackView to show or hide the top target marker;
        /// the methods below do the same for their elements.
        /// </summary>
        public void ActivateTopTarget(bool isVisible)
        {
            RateTopTarget.IsVisible = isVisible;
        }

        public void ActivateBottomTarget(bool isVisible)
        {
            RateBottomTarget.IsVisible = isVisible;
        }

        public void ActivateNeedleDot(bool isVisible)
        {
            NeedleCenterDot.IsVisible = isVisible;
        }

        public void ActivateNeedle(bool isVisible)
        {
            RateNeedle.IsVisible = isVisible;
        }

        public void ActivateGoodTarget(bool isVisible)
        {
            GoodRate.IsVisible = isVisible;
        }
    }
}
