/*
 * Builds the manikin renaming onboarding page and fixes its orientation according to device type
 * when it is created.
 */
using QCPRClassroom.CameraAlgorithm;
using QCPRClassroom.Enums;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;

namespace QCPRClassroom.Views
{
    public partial class OnboardingRenameManikinPage : PageBase
    {
        public OnboardingRenameManikinPage()
        {
            InitializeComponent();
            // Phones are locked to landscape, and every other idiom, tablets included, is locked
            // to portrait.
            Orientation = Device.Idiom == TargetIdiom.Phone ? PageOrientation.LandscapeOnly : PageOrientation.PortraitOnly;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }
    }
}
