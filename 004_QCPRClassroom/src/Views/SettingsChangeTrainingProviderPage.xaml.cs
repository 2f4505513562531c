/*
 * Code-behind for a XAML page that picks allowed orientations by device idiom (portrait for
 * phones, landscape otherwise) and, on tablets, re-picks the main grid's margin on each layout
 * pass.
 */
using QCPRClassroom.Constants;
using QCPRClassroom.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsChangeTrainingProviderPage : PageBase
    {
        public SettingsChangeTrainingProviderPage()
        {
            InitializeComponent();
            Orientation = Device.Idiom == TargetIdiom.Phone ? PageOrientation.BothProtrait : PageOrientation.BothLandscape;
        }

        protected override void OnSizeAllocated(double width,double height)
        {
            base.OnSizeAllocated(width, height);

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Rechecked on every size allocation, so rotating a tablet swaps between the
                // portrait and landscape border constants.
                MainGrid.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
            }
        }
    }
}
