/*
 * Code-behind for an onboarding page that locks phones to landscape, resizes and shifts its image
 * whenever layout size changes, and applies notch adjustment to the container on each appearance.
 */
using QCPRClassroom.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingIntroductionFirstPage : PageBase
    {
        public OnboardingIntroductionFirstPage() : base(useSafeArea: false)
        {
            InitializeComponent();
            // Phones stay landscape only, while other idioms may rotate either way.
            Orientation = Device.Idiom == TargetIdiom.Phone ? PageOrientation.Landscape : PageOrientation.Landscape | PageOrientation.Portrait;
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);           
            // The choice follows the display's orientation rather than comparing width to height:
            // a height of 900 gives a 300 image in portrait and 450 otherwise.
            BoardingImage.HeightRequest = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? height / 3 : height/2;

            BoardingImage.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? new Thickness(10,0,0,0)
                : new Thickness(0, 0, 0, 0);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AdjustViewNotch(PageContainer);
        }
    }
}
