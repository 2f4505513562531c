/*
 * Settings page that restricts phones to portrait and, on tablets, sets the main grid's margin
 * from the display's current orientation each time the page is resized.
 */
using Device = global::Xamarin.Forms.Device;
using Xamarin.Forms;
using QCPRClassroom.Constants;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsFeedbackThresholdPage : PageBase
    {
        public SettingsFeedbackThresholdPage()
        {
            InitializeComponent();
            // Phones are limited to portrait, while every other idiom, tablets included, may
            // rotate freely.
            this.Orientation = ((Device.Idiom == TargetIdiom.Phone) ? QCPRClassroom.Enums.PageOrientation.PortraitOnly : QCPRClassroom.Enums.PageOrientation.All);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Runs on every size allocation, so rotating a tablet swaps the portrait and
                // landscape margins; other idioms leave MainGrid.Margin unchanged.
                MainGrid.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
            }
        }
    }
}
