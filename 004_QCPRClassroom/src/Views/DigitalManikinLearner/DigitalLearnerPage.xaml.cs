/*
 * Shows the learner's session screen, passing each camera preview frame to a shared
 * FrequencyFinder while the page is visible, and pausing or resuming the camera when the bound
 * view model raises its sleep and resume events. Binding a DigitalLearnerPageViewModel hooks the
 * page to that model's hint and lifecycle events and fills the name label. On each orientation
 * change the page resizes the camera frame, rebuilds the phone header grid between a one-row
 * landscape form and a three-row portrait form, forwards the change to any shown hints view, and
 * restarts the camera on Android.
 */
using QCPRClassroom.CameraAlgorithm;
using QCPRClassroom.Controls.DigitalManikin;
using QCPRClassroom.Interfaces;
using QCPRClassroom.ViewModels.DigitalManikinLearner;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views.DigitalManikinLearner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLearnerPage : PageBase
    {
        /// <summary>
        /// Receives every frame from the preview; supplied by the caller so it can be shared beyond
        /// this page.
        /// </summary>
        private readonly FrequencyFinder _frequencyFinder;

        /// <summary>
        /// Set only when the binding context is a DigitalLearnerPageViewModel, so it stays null
        /// until then and later code checks it.
        /// </summary>
        private DigitalLearnerPageViewModel _bindignContext;

        public DigitalLearnerPage(FrequencyFinder frequencyFinder)
        {
            _frequencyFinder = frequencyFinder;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and removing the handler in OnDisappearing keeps one handler
            // attached while the page is shown, so frames are not counted twice after the page
            // reappears.
            CameraPreview.ImageAquired += ImageAquired;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CameraPreview.ImageAquired -= ImageAquired;
        }

        private void ImageAquired(object sender, byte[] image)
        {
            _frequencyFinder.ImageAquired(image);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Other binding context types are ignored, leaving the previous model and its handlers
            // in place.
            if (BindingContext is DigitalLearnerPageViewModel model)
            {
                _bindignContext = model;
                _bindignContext.HintsRequested += _bindignContext_HintsRequested;
                _bindignContext.AppSleep += _bindignContext_AppSleep;
                _bindignContext.AppResume += _bindignContext_AppResume;

                NameLabel.Text = model.LearnerName;
            }
        }

        private void _bindignContext_AppResume(object sender, EventArgs e)
        {
            CameraPreview.StartCamera();
        }

        private void _bindignContext_AppSleep(object sender, EventArgs e)
        {
            CameraPreview.StopCamera();
        }

        private void _bindignContext_HintsRequested(object sender, int e)
        {
            // The number picks which onboarding step to show; the later steps get the preview or
            // the rate controls so they can point at them, and any other value leaves HintsView as
            // it is.
            switch (e)
            {
                case 1:
                    _bindignContext.HintsView = new OnboardingHintsFirst(this);
                    break;
                case 2:
                    _bindignContext.HintsView = new OnboardingHintsSecond(this, CameraPreview);
                    break;
                case 3:
                    _bindignContext.HintsView = new OnboardingHintsThird(this, CompressionRateLabel, RateStackView);
                    break;
                default:
                    break;
            }
        }

        public override void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            base.OnLayoutOnOrientationChange(orientation);

            // On Android this fixed height is replaced right away by the screen-relative size from
            // SetAndroidAspectRatio.
            CameraFrame.HeightRequest = orientation == ItemsLayoutOrientation.Vertical ? 100 : 90;

            if (Device.RuntimePlatform == Device.Android)
            {
                SetAndroidAspectRatio(orientation);
            }

            if (Device.Idiom == TargetIdiom.Phone)
            {
                if (orientation == ItemsLayoutOrientation.Vertical)
                {
                    // A single row marks the landscape layout, so the grid is rebuilt only when
                    // switching from landscape, not on every portrait event.
                    if (HeaderGrid.RowDefinitions.Count == 1)
                    {
                        HeaderGrid.HeightRequest = 160;
                        HeaderGrid.RowDefinitions.Clear();
                        HeaderGrid.ColumnDefinitions.Clear();
                        HeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                        // Row heights are weighted 60:40:40, so the 160-unit header gives the
                        // buttons row the largest share.
                        HeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
                        HeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });
                        HeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });

                        // Quit and select-manikin buttons share the top cell and are separated by
                        // their margins, as are the wait and session labels in the next row.
                        HeaderGrid.Children.Add(QuitButton, 0, 0);
                        HeaderGrid.Children.Add(SelectManikinButton, 0, 0);
                        HeaderGrid.Children.Add(WaitLabel, 0, 1);
                        HeaderGrid.Children.Add(SessionLabel, 0, 1);
                        HeaderGrid.Children.Add(SessionTypeLabel, 0, 2);

                        QuitButton.Margin = new Thickness(15, 33, 0, 0);
                        SelectManikinButton.Margin = new Thickness(0, 38, 16, 0);
                        WaitLabel.VerticalOptions = LayoutOptions.End;
                    }

                    InactivityTextLabel.Text = Language.Localization.InactivityMessageForPortraitMode;
                    WaitForAnotherSessionLabel.Text = Language.Localization.WaitForAnotherSessionForPortraitMode;
                    WaitForAnotherSessionLabel.Margin = new Thickness(0, 0, 0, 25);
                }
                else
                {
                    // Any row count other than one means the header is not yet in landscape form,
                    // so it is rebuilt into three equal columns in one row.
                    if (HeaderGrid.RowDefinitions.Count != 1)
                    {
                        HeaderGrid.HeightRequest = 58;
                        HeaderGrid.RowDefinitions.Clear();
                        HeaderGrid.ColumnDefinitions.Clear();
                        HeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        HeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                        HeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                        HeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

                        HeaderGrid.Children.Add(QuitButton, 0, 0);
                        HeaderGrid.Children.Add(WaitLabel, 1, 0);
                        HeaderGrid.Children.Add(SessionLabel, 1, 0);
                        HeaderGrid.Children.Add(SessionTypeLabel, 2, 0);
                        HeaderGrid.Children.Add(SelectManikinButton, 2, 0);

                        WaitLabel.VerticalOptions = LayoutOptions.Center;
                        WaitLabel.HorizontalOptions = LayoutOptions.Center;
                        QuitButton.Margin = new Thickness(15, 0, 0, 0);
                        SelectManikinButton.Margin = new Thickness(0, 0, 15, 0);
                    }

                    InactivityTextLabel.Text = Language.Localization.InactivityMessage;
                    WaitForAnotherSessionLabel.Text = Language.Localization.WaitForAnotherSession;
                    WaitForAnotherSessionLabel.Margin = new Thickness(0, 0, 0, 15);
                }
            }

            // Hints only need to react when they are showing; the hints view is cast to
            // ILayoutOrientation, so every view assigned to HintsView must implement it.
            if (_bindignContext != null && _bindignContext.ShowHints)
            {
                ((ILayoutOrientation)_bindignContext.HintsView).OnLayoutOnOrientationChange(orientation);
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                // Restarting the Android camera after the layout change lets the preview pick up
                // the new frame size and orientation.
                CameraPreview.StopCamera();
                CameraPreview.StartCamera();
            }
        }

        /// <summary>
        /// Sizes the camera frame as a fraction of the main page; in landscape the two ratios swap
        /// axes so the frame keeps the portrait shape.
        /// </summary>
        private void SetAndroidAspectRatio(ItemsLayoutOrientation orientation)
        {

            var width = Application.Current.MainPage.Width;
            var height = Application.Current.MainPage.Height;
            var widthRatio = 0.0;
            var heightRatio = 0.0;

            // Idioms other than phone and tablet keep both ratios at zero, giving the frame a
            // requested size of zero.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                widthRatio = 0.20;
                heightRatio = 0.175;
            }
            else if (Device.Idiom == TargetIdiom.Tablet)
            {
                widthRatio = 0.166;
                heightRatio = 0.145;
            }

            if (orientation == ItemsLayoutOrientation.Vertical)
            {
                // Example for a 400 by 800 portrait phone: height is ceil(800 × 0.175) = 140 and
                // width is ceil(400 × 0.20) = 80.
                CameraFrame.HeightRequest = Math.Ceiling(height * heightRatio);
                CameraFrame.WidthRequest = Math.Ceiling(width * widthRatio);
            }
            else
            {
                // Example for an 800 by 400 landscape phone: height is ceil(400 × 0.20) = 80 and
                // width is ceil(800 × 0.175) = 140, the same box as in portrait.
                CameraFrame.HeightRequest = Math.Ceiling(height * widthRatio);
                CameraFrame.WidthRequest = Math.Ceiling(width * heightRatio);
            }
        }
    }
}
