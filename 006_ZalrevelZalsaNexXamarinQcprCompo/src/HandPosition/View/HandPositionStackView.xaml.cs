/*
 * A Xamarin.Forms view that shows a good or bad hand-position indicator inside a square grid.
 * Changes to its bindable properties are forwarded to a HandPositionStackController, which is
 * built in the constructor and receives this view as its IHandPositionStackView. The view's two
 * public Show methods are the only members here that change indicator visibility. The good
 * indicator fades out on its own after AnimationTime, while the bad one stays until it is hidden
 * explicitly.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HandPositionStackView : ContentView, IHandPositionStackView
    {
        /// <summary>
        /// A width:height value of 1 makes each stack square; it is passed to
        /// BaseGridView.SetComponentRatio in the constructor.
        /// </summary>
        private const float StackWidthHeightRatio = 1; //width:height of each stack
        
        /// <summary>
        /// Assigned at the end of the constructor; both property-changed callbacks dereference it
        /// to reach the controller.
        /// </summary>
        private readonly HandPositionStackController _controller;

        #region IsGoodHandPosition Properity
        /// <summary>
        /// Defaults to true with one-way binding; every change that reaches the callback is handed
        /// to the controller.
        /// </summary>
        public static readonly BindableProperty IsGoodHandPositionProperty = BindableProperty.Create(
                                                                                                     "IsGoodHandPosition",
                                                                                                     typeof(bool),
                                                                                                     typeof(HandPositionStackView),
                                                                                                     true,defaultBindingMode:BindingMode.OneWay,propertyChanged: OnVentilationValueChanged);

        private static void OnVentilationValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
                return;
            var iVentilationView = (HandPositionStackView)bindable;
            // Casts the bindable back to this view and passes the new bool to the controller's
            // OnHandPositionReceived.
            iVentilationView._controller.OnHandPositionReceived((bool)newValue);
        }

        public bool IsGoodHandPosition
        {
            get => (bool)GetValue(IsGoodHandPositionProperty);
            set => SetValue(IsGoodHandPositionProperty, value);
        }
        #endregion IsGoodHandPosition Properity

        #region AnimationTime Properity
        /// <summary>
        /// Defaults to 3000; ShowGoodHandPosition uses it as the FadeTo duration in milliseconds.
        /// </summary>
        public static readonly BindableProperty AnimationTimeProperty = BindableProperty.Create(
                                                                                                     nameof(AnimationTime),
                                                                                                     typeof(uint),
                                                                                                     typeof(HandPositionStackView),
                                                                                                     defaultValue:3000u, defaultBindingMode:BindingMode.OneWay);

        public uint AnimationTime
        {
            get => (uint)GetValue(AnimationTimeProperty);
            set => SetValue(AnimationTimeProperty, value);
        }
        #endregion AnimationTime Properity
      
        #region Inactivity Property
        /// <summary>
        /// Defaults to false, so the controller hears of inactivity only once a binding sets it to
        /// true.
        /// </summary>
        public static readonly BindableProperty InactivityProperty = BindableProperty.Create(
                                                                                             propertyName: "Inactivity",
                                                                                             returnType: typeof(bool),
                                                                                             declaringType: typeof(HandPositionStackView),
                                                                                             defaultValue: false, propertyChanged: OnCompressionInactivityChanged, defaultBindingMode: BindingMode.OneWay);

        private static void OnCompressionInactivityChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a change to true notifies the controller, and no value is passed with the call;
            // setting it back to false does nothing.
            if ((bool)newValue == true)
            {
                var hpstack = (HandPositionStackView)bindable;
                hpstack._controller.OnInactivityReceived();
            }
        }

        public bool Inactivity
        {
            get => (bool)GetValue(InactivityProperty);
            set => SetValue(InactivityProperty, value);
        }
        #endregion Inactivity Property

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.View.HandPositionStackView"/> class.
        /// </summary>
        public HandPositionStackView()
        {
            // Must run first, because it creates BaseGridView, GoodHandPosition and
            // BadHandPosition, which the later lines and methods use.
            InitializeComponent();
            BaseGridView.SetComponentRatio(StackWidthHeightRatio);
            _controller = new HandPositionStackController(this);
        }

        /// <summary>
        /// Shows only GoodHandPosition Component
        /// </summary>
        public async void ShowGoodHandPosition(bool isVisible)
        {
            // Visibility is applied at once; for false the indicator is simply hidden and no
            // animation runs.
            GoodHandPosition.IsVisible = isVisible;
            if(!isVisible)
                return;
            // Because the method is async void, callers return before the fade ends; with the
            // default, opacity goes from its current value to 0 over 3000 ms.
            await GoodHandPosition.FadeTo(0, AnimationTime); // animation
            // After the fade, the indicator is hidden and its opacity is reset to 1, so the next
            // show starts fully opaque.
            GoodHandPosition.IsVisible = false;
            GoodHandPosition.Opacity = 1;
        }

        /// <summary>
        /// Shows only BadHandPosition Component
        /// </summary>
        public void ShowBadHandPosition(bool isVisible) => BadHandPosition.IsVisible = isVisible;
    }
}
