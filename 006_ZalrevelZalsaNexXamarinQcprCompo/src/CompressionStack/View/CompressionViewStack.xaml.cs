/*
 * Shows a compression stack as a Xamarin.Forms view whose bindable properties take limits, the
 * current compression value, an inactivity flag, a completion result and feedback. Each change
 * callback forwards the new value to a CompressionStackController that is built in the constructor
 * and handed this view. The ICompressionStackView members on this class only toggle the visibility
 * of the target, arrow, bar and slider elements, or move the slider. A CompressionValue change is
 * dropped with an error log while Limits is null, so Limits must be bound before compression
 * values arrive.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;
using Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.CompressionStack.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompressionViewStack : ContentView, ICompressionStackView
    {
        /// <summary>
        /// Limits defaults to null, which blocks every compression value update until a limits
        /// object is set.
        /// </summary>
        public static readonly BindableProperty LimitsProperty =
            BindableProperty.Create(nameof(Limits), typeof(ILimits), typeof(CompressionViewStack), null, propertyChanged: OnLimitsChanged, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty CompressionValueProperty =
            BindableProperty.Create(nameof(CompressionValue), typeof(double), typeof(CompressionViewStack), 0.0d, propertyChanged: OnCompressionValueChanged, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Only a change to true reaches the controller; a change back to false is ignored.
        /// </summary>
        public static readonly BindableProperty InactivityProperty =
            BindableProperty.Create(nameof(Inactivity), typeof(bool), typeof(CompressionViewStack), false, propertyChanged: OnCompressionInactivityChanged, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The callback has no equality check and forwards every new value, including null, to the
        /// controller.
        /// </summary>
        public static readonly BindableProperty CompressionCompleteProperty =
            BindableProperty.Create(nameof(CompressionComplete), typeof(ICompressionComplete), typeof(CompressionViewStack), null, propertyChanged: OnCompressionComplete, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty FeedbackProperty =
            BindableProperty.Create(nameof(Feedback), typeof(IFeedback), typeof(CompressionViewStack), null, propertyChanged: OnFeedbackChanged, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Width-to-height ratio that the constructor hands to BaseGridView to size the component.
        /// </summary>
        private const double StackWidthHeightRatio = 0.56666666269302368d;
        private const double StartPositionInPercentage = 0d;
        /// <summary>
        /// The start and bottom target positions are fixed percentages that the view exposes
        /// through StartLimitInPercentage and BottomTargetLimitInPercentage.
        /// </summary>
        private const double BottomTargetPositionInPercentage = 48.5d;
        private readonly CompressionStackController _controller;

        public CompressionViewStack()
        {
            InitializeComponent();
            // The controller is created after InitializeComponent, so the named XAML elements
            // already exist if it calls back into the view while being constructed.
            _controller = new CompressionStackController(this);
            BaseGridView.SetComponentRatio(StackWidthHeightRatio);
        }

        private static void OnLimitsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // This compares references, so assigning the same limits instance again does not reach
            // the controller.
            if (oldValue == newValue) return;
            ((CompressionViewStack)bindable)._controller.SetLimits((ILimits)newValue);
        }

        public ILimits Limits
        {
            get => (ILimits)GetValue(LimitsProperty);
            set => SetValue(LimitsProperty, value);
        }

        private static void OnCompressionValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Without limits, the controller is not asked to position the slider and the value is
            // only logged and discarded.
            if (((CompressionViewStack)bindable).Limits == null)
            {
                Common.Logging.Logging.Error("RateStackView", "Limits can not be null, please create new Limits()");
                return;
            }
            ((CompressionViewStack)bindable)._controller.UpdateSliderPositionOnValueChange((double)newValue);
        }

        public double CompressionValue
        {
            get => (double)GetValue(CompressionValueProperty);
            set => SetValue(CompressionValueProperty, value);
        }

        private static void OnCompressionInactivityChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue)
            {
                ((CompressionViewStack)bindable)._controller.OnInactivityReceived();
            }
        }

        public bool Inactivity
        {
            get => (bool)GetValue(InactivityProperty);
            set => SetValue(InactivityProperty, value);
        }

        private static void OnCompressionComplete(BindableObject bindable, object oldValue, object newValue)
        {
            ((CompressionViewStack)bindable)._controller.OnCompressionComplete((ICompressionComplete)newValue);
        }

        public ICompressionComplete CompressionComplete
        {
            get => (ICompressionComplete)GetValue(CompressionCompleteProperty);
            set => SetValue(CompressionCompleteProperty, value);
        }

        private static void OnFeedbackChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // This compares references, so setting the same feedback instance again does not
            // trigger a controller update.
            if(oldValue == newValue)
                return;

            ((CompressionViewStack)bindable)._controller.UpdateOnQcprFeedback((IFeedback)newValue);
        }

        public IFeedback Feedback
        {
            get => (IFeedback)GetValue(FeedbackProperty);
            set => SetValue(FeedbackProperty, value);
        }

        /// <summary>
        /// The height is read from BaseGridView each time, so it reflects the grid's current layout
        /// rather than a cached value.
        /// </summary>
        public double ChildHeight => BaseGridView.GetHeightValue();
        public double StartLimitInPercentage => StartPositionInPercentage;
        public double BottomTargetLimitInPercentage => BottomTargetPositionInPercentage;

        public void ActivateTopTarget(bool isVisible) =>
            CompressionTopTargetActive.IsVisible = isVisible;

        public void ActivateBottomTarget(bool isVisible) =>
            CompressionBottomTargetActive.IsVisible = isVisible;

        public void AchievedTopTarget(bool isVisible) =>
            CompressionTopTargetAchieved.IsVisible = isVisible;

        public void AchievedBottomTarget(bool isVisible) =>
            CompressionBottomTargetAchieved.IsVisible = isVisible;

        public void HistoricTopTarget(bool isVisible) =>
            CompressionHistoricTopTarget.IsVisible = isVisible;

        public void HistoricBottomTarget(bool isVisible) =>
            CompressionHistoricBottomTarget.IsVisible = isVisible;

        public void TopArrow(bool isVisible) =>
            CompressionTopArrow.IsVisible = isVisible;

        public void BottomArrow(bool isVisible) =>
            CompressionBottomArrow.IsVisible = isVisible;

        public void TooDeepArrow(bool isVisible) =>
            CompressionTooDeepArrow.IsVisible = isVisible;

        public void TooDeepBar(bool isVisible) =>
            CompressionTooDeepBar.IsVisible = isVisible;

        public void CompressionSliderVisibility(bool isVisible) =>
            CompressionSlider.IsVisible = isVisible;

        /// <summary>
        /// The value is an absolute vertical translation, not an offset, and it is animated over 5
        /// milliseconds with x fixed at 0. The returned task is not awaited, so the call returns
        /// before the slider arrives.
        /// </summary>
        public void UpdateSliderPosition(double value) =>
            CompressionSlider.TranslateTo(0, value, 5);

        /// <summary>
        /// Sets every target, arrow, bar and slider element to invisible through the same setters
        /// the controller uses.
        /// </summary>
        public void HideAll()
        {
            ActivateTopTarget(false);
            ActivateTopTarget(false);
            ActivateBottomTarget(false);
            AchievedTopTarget(false);
            AchievedBottomTarget(false);
            HistoricTopTarget(false);
            HistoricBottomTarget(false);
            TopArrow(false);
            BottomArrow(false);
            TooDeepArrow(false);
            TooDeepBar(false);
            CompressionSliderVisibility(false);
        }
    }
}
