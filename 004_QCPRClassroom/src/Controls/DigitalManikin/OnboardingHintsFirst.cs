/*
 * Sizes and arranges the first onboarding hint panel to match the hosting page's layout
 * orientation. The constructor applies the page's current orientation once the markup is loaded.
 * The same method can be called again when the orientation changes, swapping the image size,
 * margins and stacking direction.
 */
using QCPRClassroom.Language;
using QCPRClassroom.Views;
using System;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.DigitalManikin
{
    public partial class OnboardingHintsFirst : Frame, Interfaces.ILayoutOrientation, IDisposable
    {
        public OnboardingHintsFirst(PageBase page)
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates ImageManikin, MainContainer and
            // StackContainer from the markup.
            OnLayoutOnOrientationChange(page.LayoutOrientation);
        }
        public void Dispose() { }

        public void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            switch (orientation)
            {
                case ItemsLayoutOrientation.Vertical:
                    ImageManikin.HeightRequest = 260;
                    ImageManikin.WidthRequest = 159;
                    ImageManikin.Margin = new Thickness(-15, 0, 0, 0);
                    MainContainer.Margin = new Thickness(0, 25, 0, 0);
                    MainContainer.VerticalOptions = LayoutOptions.Center;
                    StackContainer.Orientation = StackOrientation.Vertical;
                    break;
                // Any non-vertical value gets a smaller image placed beside the content; on
                // tablets the container is aligned to the top instead of centered.
                default:
                    ImageManikin.HeightRequest = 189;
                    ImageManikin.WidthRequest = 126;
                    ImageManikin.Margin = new Thickness(0);
                    MainContainer.Margin = new Thickness(0, 25, 0, 0);
                    MainContainer.VerticalOptions = Device.Idiom == TargetIdiom.Tablet ? LayoutOptions.Start : LayoutOptions.Center;
                    StackContainer.Orientation = StackOrientation.Horizontal;
                    break;
            }
        }
    }
}
