/*
 * Keeps the page's main flex layout in a "Landscape" or "Portrait" visual state matching device
 * orientation. The state is set at construction, again whenever the page appears, and on each
 * display change while the page is shown.
 */
using QCPRClassroom.Language;
using QCPRClassroom.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LearnerInstructorPage : PageBase
    {
        public LearnerInstructorPage() : base ( false )
        {
            InitializeComponent();

            UpdateVisualState();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The event is static, so the handler is attached only while the page is shown.
            DeviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;
            // Reapplied here because orientation may have changed while the page was hidden and
            // the handler was detached.
            UpdateVisualState();
        }

        protected override void OnDisappearing()
        {
            DeviceDisplay.MainDisplayInfoChanged -= DeviceDisplay_MainDisplayInfoChanged;
            base.OnDisappearing();
        }

        void DeviceDisplay_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e) => UpdateVisualState();

        void UpdateVisualState()
        {
            // Any orientation other than Landscape, including an unknown one, falls back to
            // Portrait.
            var stateKey = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape
                ? "Landscape"
                : "Portrait";

            VisualStateManager.GoToState(MainFlexLayout, stateKey);
        }
    }
}
