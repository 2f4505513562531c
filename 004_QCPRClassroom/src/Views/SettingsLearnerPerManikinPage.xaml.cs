/*
 * Code-behind for a settings page that keeps phones in portrait and, on tablets, swaps the main
 * grid's margin between a portrait and a landscape constant each time the page is resized.
 */
using QCPRClassroom.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Zalrevel.Accessibility;
using Zalrevel.Accessibility.Effects;
using QCPRClassroom.Effects;
using QCPRClassroom.Enums;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsLearnerPerManikinPage : PageBase
    {
        public SettingsLearnerPerManikinPage()
        {
            InitializeComponent();
            // Phones are fixed to portrait, while every other idiom may rotate freely.
            Orientation = (Device.Idiom == TargetIdiom.Phone) ? PageOrientation.Portrait : PageOrientation.Both;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Orientation is read from the device display rather than from the allocated width
                // and height.
                var orientation = DeviceDisplay.MainDisplayInfo.Orientation;
                MainGrid.Margin = (orientation == DisplayOrientation.Portrait) ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
            }
        }
    }
}
