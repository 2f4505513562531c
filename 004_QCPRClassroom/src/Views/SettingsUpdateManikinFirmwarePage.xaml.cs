/*
 * Keeps the manikin firmware update page portrait-only on phones while tablets may rotate, and on
 * tablets picks the main grid's margin again on every resize from the display's current
 * orientation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QCPRClassroom.Enums;
using QCPRClassroom.Helpers;
using Xamarin.Essentials;
using QCPRClassroom.Constants;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsUpdateManikinFirmwarePage : PageBase
    {
        public SettingsUpdateManikinFirmwarePage()
        {
            InitializeComponent();

            Orientation = Device.Idiom == TargetIdiom.Phone ? PageOrientation.Portrait : PageOrientation.PortraitAndLandscape;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Only an exact Portrait reading gets the portrait border, and every other
                // orientation value gets the landscape border.
                MainGrid.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
            }
        }
    }
}
