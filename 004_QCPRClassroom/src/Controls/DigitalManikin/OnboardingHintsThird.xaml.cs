/*
 * Lays an onboarding overlay of a hint bubble, a connector image and a rate container over the
 * area covered by two reference controls on a page. The constructor stores the page and both
 * controls, then applies image sources, alignments and bubble widths for the page's current
 * orientation; the page can call OnLayoutOnOrientationChange again when orientation changes. On
 * each size allocation, the two controls' bounds are united and pushed down by a fixed pad. That
 * area is then grown to minimum sizes and turned into size requests and margins. The container and
 * connector become visible only when both reference controls are present.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.DigitalManikin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingHintsThird : Grid, Interfaces.ILayoutOrientation, IDisposable
    {
        /// <summary>
        /// The two controls whose combined area the overlay frames; if either is null,
        /// OnSizeAllocated leaves the container and connector untouched.
        /// </summary>
        View _refControl1;
        View _refControl2;
        Views.PageBase _page;

        public OnboardingHintsThird(Views.PageBase page, View refControl1, View refControl2)
        {
            InitializeComponent();
            _refControl1 = refControl1;
            _refControl2 = refControl2;
            _page = page;
            // Runs after InitializeComponent because it sets properties on the elements the XAML
            // creates.
            OnLayoutOnOrientationChange(_page.LayoutOrientation);
        }


        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (_refControl1 != null && _refControl2 != null)
            {
                var controllBounds =  GetRefControlBound();
                if (_page.LayoutOrientation == ItemsLayoutOrientation.Vertical)
                {
                    // Inflate adds the amount on both sides, so a 190-wide area grows by 30 each
                    // way to 250, matching the bubble width used in vertical layout.
                    if (controllBounds.Width < 250)
                    {
                        // inflate X
                        controllBounds = controllBounds.Inflate((250 - controllBounds.Width) / 2, 0);
                    }
                    RateStackContainer.HeightRequest = controllBounds.Height;
                    RateStackContainer.WidthRequest = controllBounds.Width;
                    // Only the top is set here; horizontal placement comes from the Center option
                    // applied in vertical layout.
                    RateStackContainer.Margin = new Thickness(0, controllBounds.Top, 0, 0);
                   
                    RoundedHints.Margin = new Thickness(0, 0, 0, 0);
                    // The right margin lines the connector up 30 units inside the right edge of
                    // the centred 250-wide hint bubble. The bottom margin is measured from the top
                    // of the reference controls.
                    // One margin a platform: setting both in turn changed it on every pass, so layout never settled.
                    if (Device.RuntimePlatform == "Android")
                        ImageConnector.Margin = new Thickness(0, -10, ((_page.Width - 250) / 2) + 30, _page.Height - controllBounds.Top);

                    if (Device.RuntimePlatform != "Android")
                    {
                        ImageConnector.Margin = new Thickness(0, -10, ((_page.Width - 250) / 2) + 30, _page.Height - controllBounds.Top - 80);
                    }
                }
                else
                {
                    // 295 matches the landscape bubble width; for example, a 255-wide area grows
                    // by 20 on each side.
                    if (controllBounds.Width < 295)
                    {
                        // inflate X
                        controllBounds = controllBounds.Inflate((295 - controllBounds.Width) / 2, 0);
                    }

                    var min = Device.Idiom == TargetIdiom.Phone ? 170 : 200;
                    // The area grows upward: its bottom stays fixed and its top moves up, so with
                    // a minimum of 200 and a height of 150 the top rises by 50.
                    if (controllBounds.Height < min)
                    {
                        // inflate Y
                        controllBounds = new Rectangle(controllBounds.Left, controllBounds.Top - (min - controllBounds.Height), controllBounds.Width, min);
                    }
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        // move up if selected value is too close to button
                        if (_page.Height - controllBounds.Bottom < 100)
                        {
                            controllBounds = controllBounds.Offset(0, -(100 - (_page.Height - controllBounds.Bottom)));
                        }
                    }

                    RateStackContainer.HeightRequest = controllBounds.Height;
                    RateStackContainer.WidthRequest = controllBounds.Width;
                    RateStackContainer.Margin = new Thickness(controllBounds.Left, controllBounds.Top, 0, 0);

                    // The connector starts at the container's right edge, and its bottom margin
                    // puts its bottom at the vertical middle of the area.
                    ImageConnector.Margin = new Thickness(controllBounds.Left + RateStackContainer.Width, -10, 0, _page.Height - (controllBounds.Top + controllBounds.Height / 2));
                    RoundedHints.Margin = new Thickness(0, 0, 20, 20);

                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        // On phones the speedometer image is fixed at 100 high and the container
                        // is made 30 shorter than the area.
                        ImgOnboardSpeedometer.HeightRequest = 100;
                        RateStackContainer.HeightRequest = controllBounds.Height - 30;
                    }
                }

                ImageConnector.IsVisible = true;
                RateStackContainer.IsVisible = true;
            }
        }

        Rectangle GetRefControlBound()
        {
            // Each control's Bounds gets a fixed downward pad before the union, which is the
            // smallest rectangle holding both: 58 on a phone in horizontal layout and 160
            // otherwise.
            var topPad = Device.Idiom == TargetIdiom.Phone && _page.LayoutOrientation == ItemsLayoutOrientation.Horizontal ? 58 : 160;

            // workaround for controls of the same height is reported in different position
            var bounds = _refControl1.Bounds;
            var rect1 = new Rectangle(bounds.Left, bounds.Top + topPad, bounds.Width, bounds.Height);
            bounds = _refControl2.Bounds;
            var rect2 = new Rectangle(bounds.Left, bounds.Top + topPad, bounds.Width, bounds.Height);
            return Rectangle.Union(rect1, rect2);
        }

        public void Dispose()
        {
        }

        public void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            // Android loads images by flat resource names, while other platforms use an Onboard
            // folder path. The bubble width set here is the same minimum width that
            // OnSizeAllocated widens the area to.
            if (orientation == ItemsLayoutOrientation.Vertical)
            {
                ImageConnector.Source = Device.RuntimePlatform == "Android" ? "onboard_connector_hints3.png" : "Onboard/connector_hints3.png";
                ImageConnector.HorizontalOptions = LayoutOptions.End;
                RoundedHints.HorizontalOptions = LayoutOptions.Center;
                RoundedHints.WidthRequest = 250;
                RateStackContainer.HorizontalOptions = LayoutOptions.Center;
            }
            else
            {
                RateStackContainer.HorizontalOptions = LayoutOptions.Start;
                ImageConnector.Source = Device.RuntimePlatform == "Android" ? "onboard_connector_hints3_land.png" : "Onboard/connector_hints3_land.png";
                ImageConnector.HorizontalOptions = LayoutOptions.Start;
                RoundedHints.HorizontalOptions = LayoutOptions.End;
                RoundedHints.WidthRequest = 295;
            }
        }

    }
}
