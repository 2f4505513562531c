/*
 * Builds the onboarding firmware update page: the constructor picks a page orientation from the
 * device idiom, and each resize sets the update control's margin from the display's current
 * orientation.
 */
using QCPRClassroom.Constants;
using QCPRClassroom.Controls;
using QCPRClassroom.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using device = Xamarin.Forms.Device;

namespace QCPRClassroom.Views
{
    public partial class OnboardingFirmwareUpdatePage : PageBase
    {
        public OnboardingFirmwareUpdatePage()
        {
            InitializeComponent();
            // Phones get vertical; every other idiom gets horizontal.
            this.Orientation = device.Idiom == TargetIdiom.Phone ? PageOrientation.Vertical : PageOrientation.Horizontal;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // This runs on every size allocation, so the margin follows rotation: the portrait
            // constant in portrait, the landscape constant in all other orientations.
            UpdateControl.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
        }
    }
}
