/*
 * Hosts the classroom setup control, locking phones to portrait and letting other devices rotate;
 * each orientation change resizes the tablet margin and passes the new orientation to the control.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using QCPRClassroom.Controls;
using QCPRClassroom.Constants;
using QCPRClassroom.Enums;
using QCPRClassroom.Helpers;
using QCPRClassroom.Language;

namespace QCPRClassroom.Views
{
    public partial class SettingsClassromSetupPage : PageBase
    {
        public SettingsClassromSetupPage()
        {
            InitializeComponent();

            // Only phones are locked to portrait; tablets and every other idiom accept all
            // orientations.
            Orientation = Device.Idiom == TargetIdiom.Phone
                ? PageOrientation.Portrait
                : PageOrientation.AllOrientations;
        }

        public override void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            base.OnLayoutOnOrientationChange(orientation);

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // The margin follows the display's reported orientation, not the orientation
                // argument.
                MainGrid.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
            }

            ClassroomSetupControl.ChangeContentOrientation(orientation);
        }

    }
}
