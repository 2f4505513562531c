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

            // Applied once before any display change, so the first layout matches the current
            // orientation.
            UpdateVisualState();

            // The handler is static and never unsubscribed here, so it keeps this page alive.
            DeviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;
        }

        void DeviceDisplay_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e) => UpdateVisualState();

        void UpdateVisualState()
        {
            var stateKey = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape
                ? "Landscape"
                : "Portrait";

            // State names must match the VisualState names "Portrait" and "Landscape" in the
            // Orientation group; any other orientation, including unknown, falls back to Portrait,
            // stacking the halves in a column.
            VisualStateManager.GoToState(MainFlexLayout, stateKey);
        }
    }
}
