/*
 * Page whose code-behind keeps phones in portrait and, on tablets, picks the main grid's margin
 * from the current display orientation each time a size is allocated.
 */
using Prism.Mvvm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QCPRClassroom.Constants;
using QCPRClassroom.Enums;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsUpdateManikinNumberPage : PageBase
    {
        public SettingsUpdateManikinNumberPage()
        {
            InitializeComponent();

            // Phones are locked to portrait, while every other idiom may rotate freely.
            Orientation = Device.Idiom == TargetIdiom.Phone ? PageOrientation.PortraitOnly : PageOrientation.AllowAll;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Size allocation runs again after a rotation, so the margin follows each
                // orientation change; any non-portrait orientation gets the landscape border.
                MainGrid.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ?
                  AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
            }
        }
    }
}
