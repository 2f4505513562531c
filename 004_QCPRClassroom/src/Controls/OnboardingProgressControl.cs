/*
 * Draws a horizontal row of round dots showing onboarding progress: one dot per page up to Max,
 * with the dot at index Current drawn larger and in the active colour. A change to either bindable
 * property rebuilds every dot. The constructor binds both properties to the binding context's page
 * count and current page.
 */
using QCPRClassroom.Styles;
using Xamarin.Forms;
namespace QCPRClassroom.Controls
{
    public class OnboardingProgressControl : StackLayout
    {
        /// <summary>
        /// Current is zero-based, so with Max 3 and Current 0 the first dot is highlighted; a value
        /// outside 0 to Max-1 leaves every dot inactive.
        /// </summary>
        public static readonly BindableProperty CurrentProperty = BindableProperty.Create(nameof(Current),
                                                                               typeof(int),
                                                                               typeof(OnboardingProgressControl),
                                                                               0, BindingMode.TwoWay,
                                                                               propertyChanged: (bindable, value, newValue) => {
                                                                                   ((OnboardingProgressControl)bindable).SetupProgressView();
                                                                               });

        /// <summary>
        /// A Max of zero or less produces no dots, because the loop in SetupProgressView never
        /// runs.
        /// </summary>
        public static readonly BindableProperty MaxProperty = BindableProperty.Create(nameof(Max),
                                                                               typeof(int),
                                                                               typeof(OnboardingProgressControl),
                                                                               1, BindingMode.TwoWay,
                                                                               propertyChanged: (bindable, value, newValue) => {
                                                                                   ((OnboardingProgressControl)bindable).SetupProgressView();
                                                                               });


        public int Current
        {
            get => (int)GetValue(CurrentProperty);
            set => SetValue(CurrentProperty, value);
        }

        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }


        /// <summary>
        /// The colours are plain properties rather than bindable ones, so changing them shows only
        /// after Current or Max next changes and triggers a rebuild.
        /// </summary>
        public Color InactiveColor { get; set; } = DebriefStyle.Colors.ProgressInactiveColor;

        public Color ActiveColor { get; set; } = DebriefStyle.Colors.ProgressActiveColor;

        public int DotSize { get; } = 10;

        public OnboardingProgressControl(){
            Orientation = StackOrientation.Horizontal;
            
            // These bindings resolve against the inherited binding context. Until a binding or
            // setter changes a value away from its default, no dots exist, because default values
            // do not raise propertyChanged.
            SetBinding(MaxProperty, new Binding("NumberOfViews"));
            SetBinding(CurrentProperty, new Binding("CurrentViewNumber"));
        }


        public void SetupProgressView()
        {
            // Clearing first stops repeated calls from stacking duplicate dots.
            Children.Clear();
            Spacing = DotSize *1.5;
            for(int i = 0; i < Max; i++){
                // With DotSize 10, the active dot is 15 wide with corner radius 7.5, the others
                // are 10 with radius 5, and the spacing is 15. Centre alignment keeps the smaller
                // dots level with the larger one.
                double dotSize = Current == i ? DotSize * 1.5 : DotSize;
                var boxView = new BoxView{
                    HeightRequest = dotSize,
                    WidthRequest = dotSize,
                    CornerRadius = dotSize /2.0,
                    BackgroundColor = Current == i ? ActiveColor : InactiveColor,
                    VerticalOptions = LayoutOptions.Center,
                };
                Children.Add(boxView);
            }
        }

    }
}
