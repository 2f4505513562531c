/*
 * Places an onboarding hint, a connector image plus a rounded hint bubble, so that it points at a
 * reference control elsewhere on the page. The constructor applies the page's current orientation,
 * which picks the connector image and the bubble's alignment and width. Each layout pass then
 * reads the reference control's screen bounds and sets margins for both elements. Positioning has
 * to wait for layout because the margins depend on ImageConnector.Width.
 */
using System;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.DigitalManikin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingHintsSecond : Grid,ILayoutOrientation,IDisposable
    {
        Xamarin.Forms.View _refControl;
        PageBase _page;
        public OnboardingHintsSecond(PageBase page,Xamarin.Forms.View refControl)
        {
            InitializeComponent();
            _refControl = refControl;
            _page = page;
            // Runs once at construction so that the image source and bubble width are set before
            // the first size allocation.
            OnLayoutOnOrientationChange(_page.LayoutOrientation);
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (_refControl != null)
            {
                var screen = Helpers.Utility.ScreenBound(_refControl);
                if (_page.LayoutOrientation == ItemsLayoutOrientation.Vertical)
                {
                    // Vertical: the connector's right edge sits at the control's left edge, just
                    // below its bottom, with a platform offset. For example, with Left 300,
                    // connector width 40 and Bottom 500, Android gets a margin of (260, 480).
                    ImageConnector.Margin = Device.RuntimePlatform == Device.Android ? new Thickness(screen.Left - ImageConnector.Width, screen.Bottom - 20, 0, 0): new Thickness(screen.Left - ImageConnector.Width, screen.Bottom-70, 0, 0);
                    RoundedHints.Margin = new Thickness(0, -10, 0, 0);
                }
                else
                {
                    ImageConnector.Margin = Device.RuntimePlatform == Device.Android ? new Thickness(screen.Left - ImageConnector.Width, screen.Top +20, 0, 0): new Thickness(screen.Left - ImageConnector.Width-50, screen.Top +20, 0, 0);
                    // The right margin keeps the end-aligned bubble near the control. For example,
                    // with page width 800, Left 500 and connector width 40, it is 800 - 500 + 20 =
                    // 320.
                    RoundedHints.Margin = new Thickness(0, -10, _page.Width-screen.Left + ImageConnector.Width/2, 20);
                }
            }
            // The connector is shown even when there is no reference control.
            ImageConnector.IsVisible = true;
        }

        public void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            if (orientation == ItemsLayoutOrientation.Horizontal)
            {
                // Android uses a flat resource name; other platforms use a path under an Onboard
                // folder.
                ImageConnector.Source = Device.RuntimePlatform == Device.Android? "onboard_connector_hints2_land.png" : $"Onboard/connector_hints2_land.png";
                RoundedHints.HorizontalOptions = LayoutOptions.End;
                RoundedHints.WidthRequest = 295;
            }else
            { 
                ImageConnector.Source = Device.RuntimePlatform == Device.Android? "onboard_connector_hints2.png" : $"Onboard/connector_hints2.png";
                RoundedHints.HorizontalOptions = LayoutOptions.Center;
                RoundedHints.WidthRequest = 250;
            }
        }

        public void Dispose()
        {
            
        }
    }
}
