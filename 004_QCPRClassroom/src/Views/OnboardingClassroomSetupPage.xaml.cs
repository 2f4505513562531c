/*
 * Hosts the onboarding classroom setup control and picks the allowed orientations per device, then
 * hands each orientation change from the PageBase layout hook to that control so its content
 * follows the page.
 */
using QCPRClassroom.Enums;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingClassroomSetupPage : PageBase
    {
        public OnboardingClassroomSetupPage()
        {
            InitializeComponent();
            // Phones are limited to portrait; every other idiom gets the portrait and landscape
            // flags combined.
            Orientation = Device.Idiom == TargetIdiom.Phone ? PageOrientation.Portrait :
            PageOrientation.Portrait | PageOrientation.Landscape;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        public override void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            base.OnLayoutOnOrientationChange(orientation);
            // Base handling runs first, then the embedded setup control rearranges its own
            // content.
            ClassroomSetupControl.ChangeContentOrientation(orientation);
        }
    }
}
