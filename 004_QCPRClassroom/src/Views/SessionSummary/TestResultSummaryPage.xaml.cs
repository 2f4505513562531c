/*
 * Shows a finished test's score. When the page appears it takes the TestResult from the view model
 * held as binding context, rebuilds the feedback hint cards, fills the bottom info labels
 * according to session type, wires up the bottom menu bar, and animates the circular progress and
 * the percent label over the same duration. Display orientation picks the visual state of
 * InnerFlex and MainLayout, through a static display event that is attached in OnAppearing and
 * detached in OnDisappearing. OnBindingContextChanged must have stored the view model before
 * OnAppearing, or only the visual state is set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QCPRClassroom.Controls.Buttons;
using QCPRClassroom.Controls.Sessions.Debrief.InSessionTest;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;
using QCPRClassroom.Enums;
using QCPRClassroom.Helpers;
using QCPRClassroom.Language;
using QCPRClassroom.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;

using Device = Xamarin.Forms.Device;

namespace QCPRClassroom.Views.SessionSummary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestResultSummaryPage : PageBase
    {
        /// <summary>
        /// Assigned in OnAppearing before any helper that reads it is called, so those helpers
        /// depend on that order.
        /// </summary>
        private TestResult _testResult;
        private TestResultSummaryPageViewModel _testResutlViewModel;
        /// <summary>
        /// Keeps the hint cards this page added, so they can be taken out of hintLayout before the
        /// feedback is rebuilt.
        /// </summary>
        private readonly List<View> _hintViews = new List<View>();

        public TestResultSummaryPage()
        {
            InitializeComponent();

            bottomMenuBar.SetActiveMode(GroupIndividualToggleButtons.Mode.Group);

            // The second info line stays hidden until SetupBottomLabels finds a session type that
            // shows both averages.
            infoButtonLongTextLine2Frame.IsVisible = false;
            // Phones are limited to portrait, while other idioms allow full-screen orientation.
            Orientation = Device.Idiom == TargetIdiom.Phone ? PageOrientation.PortraitOnly : PageOrientation.FullScreen;

            UpdateVisualState();
        }

        void DeviceDisplay_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            UpdateVisualState();
        }
        void UpdateVisualState()
        {
            // Any orientation other than Landscape, including square or unknown, maps to the
            // Portrait state.
            var currentVisualState = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape ? "Landscape" : "Portrait";
            VisualStateManager.GoToState(InnerFlex, currentVisualState);
            VisualStateManager.GoToState(MainLayout, currentVisualState);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            _testResutlViewModel = (TestResultSummaryPageViewModel)BindingContext;
        }

        public void HideHintsIfFullScore()
        {
            // A threshold just under 100 treats any score that rounds to 100.00 as full. For
            // example, 99.996 hides the hints, while 99.99 keeps them.
            if(_testResult.TotalScore >= 99.995f)
            {
                // A relative basis of 1 gives LeftScrollview the whole width once the hint column
                // is hidden.
                FlexLayout.SetBasis(LeftScrollview, new FlexBasis(1f, true));
                HintSection.IsVisible = false;
            }
        }

        public void RemoveNavbar()
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void SanityCheck()
        {
            // Hint cards are only rebuilt for a positive score.
            if (_testResult.TotalScore > 0)
            {
                // Cards added by an earlier call are removed first, so every OnAppearing shows
                // the feedback once.
                foreach (var view in _hintViews)
                {
                    hintLayout.Children.Remove(view);
                }
                _hintViews.Clear();
                foreach (var hint in _testResult.Feedback)
                {
                    var hintView = GetHintLayout(hint);
                    _hintViews.Add(hintView);
                    hintLayout.Children.Add(hintView);
                }
            }
        }

        public void SetupBottomLabels()
        {
            infoTypeLable.Text = GetSessionTypeLable(_testResult.SessionType);
            infoButtonTime.Text = GetTimeLabel(_testResult.TestDurationSeconds);

            // The duration is given in the seconds slot and TimeSpan normalises it, so 125 seconds
            // becomes 2 minutes 5 seconds.
            AutomationProperties.SetName(infoButtonTime, AccessabilityHelper.TimespanToHelpText(new System.TimeSpan(0, 0, 0,_testResult.TestDurationSeconds)));
            AutomationProperties.SetIsInAccessibleTree(infoButtonTime, true);

            // Compressions-only and ventilations-only sessions show a single average in line one.
            // Every other session type shows compressions in line one and ventilations in line
            // two.
            switch (_testResult.SessionType)
            {
                case QCPR.AdvertisedData.Scoring.Context.SessionType.SixtyBpmChestComprssionsOnly:
                    SetCompressionText(infoButtonLongText1, _testResult);
                    infoButtonLongTextLine2Frame.IsVisible = false;
                    break;
                case QCPR.AdvertisedData.Scoring.Context.SessionType.VentilationsOnly:
                    SetVentilationText(infoButtonLongText1, _testResult);
                    infoButtonLongTextLine2Frame.IsVisible = false;
                    break;
                default:
                    SetCompressionText(infoButtonLongText1, _testResult);
                    SetVentilationText(infoButtonLongTextLine2, _testResult);
                    infoButtonLongTextLine2Frame.IsVisible = true;
                    break;
            }
        }

        private void SetVentilationText(Label label, TestResult testResult)
        {
            label.Text = Localization.testResultsAverageVentilations + ": " + testResult.AverageTotalVentilations.ToString();
            AutomationProperties.SetName(label, Localization.testResultsAverageVentilationsVoiceOver + ": " + testResult.AverageTotalVentilations.ToString());
        }

        private void SetCompressionText(Label label, TestResult testResult)
        {
            label.Text = Localization.testResultsAverageCompressions + ": " + testResult.AverageTotalCompressions.ToString();
            AutomationProperties.SetName(label, Localization.testResultsAverageCompressionsVoiceOver + ": " + testResult.AverageTotalCompressions.ToString());
        }

        /// <summary>
        /// Runs on every OnAppearing, and OnDisappearing removes the same handler, so only one
        /// subscription is active while the page is shown.
        /// </summary>
        private void InitializeBottomMenuBar()
        {
            bottomMenuBar.IsBulletpointsVisible = false;
            bottomMenuBar.SetActiveMode(GroupIndividualToggleButtons.Mode.Group);
            bottomMenuBar.ActiveModeChanged += GroupIndividualToggle_ActiveModeChanged;
            bottomMenuBar.ContinueButtonText = TestResultHelper.GetHideButtonText();
        }

        private void GroupIndividualToggle_ActiveModeChanged(object sender, GroupIndividualToggleButtons.Mode newMode)
        {
            // Only switching to Group triggers navigation back. The returned task is not awaited.
            if (newMode == GroupIndividualToggleButtons.Mode.Group && BindingContext is TestResultSummaryPageViewModel)
            {
                (BindingContext as TestResultSummaryPageViewModel).GoBackToPreviousPageAsync();
            }
        }

        private string GetTimeLabel(int testDurationSeconds)
        {
            // Integer division and remainder split the total, so 125 seconds gives minutes 2 and
            // seconds 5, and the "00" format turns this into "2:05" followed by the localised
            // unit.
            var minutes = testDurationSeconds / 60;
            var seconds = testDurationSeconds % 60;

            return $"{minutes}:{seconds.ToString("00")} {Localization.testResultsMinutes}";
        }

        private string GetSessionTypeLable(QCPR.AdvertisedData.Scoring.Context.SessionType sessionType)
        {
            switch (sessionType)
            {

                case QCPR.AdvertisedData.Scoring.Context.SessionType.SixtyBpmChestComprssionsOnly:
                    return Localization.compressionsOnly;
                case QCPR.AdvertisedData.Scoring.Context.SessionType.VentilationsOnly:
                    return Localization.ventilationsOnly;
                // Every session type not matched above is labelled as thirty-two CPR.
                default: return Localization.thirtyTwoCpr;
            }
        }

        /// <summary>
        /// Builds one card for a feedback item: a dark outer view that fills its space, holding a
        /// centred inner view with a stack of header, image and message. The image is 100 high on
        /// tablets and 55 elsewhere.
        /// </summary>
        private View GetHintLayout(Feedback hint)
        {
            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = hint.ImageSource,
                HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 100 : 55,
            };

            AutomationProperties.SetName(image, AccessabilityHelper.HintOfImprovementAccessabilityTranslation(hint.HintOfImprovement));

            var headerText = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = hint.Header,
                StyleClass = new[] { "font-gil-sans" }
            };

            var infoText = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(40, 0),
                Text = hint.Message,
                StyleClass = new[] { "font-gil-sans" }
            };

            AutomationProperties.SetName(infoText, AccessabilityHelper.HintOfImprovementMessageAdjustment(hint.Message));

            var contentView = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("0F1E31"),
                Content = new ContentView
                {
                    VerticalOptions = LayoutOptions.Center,
                    Content = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        Padding = new Thickness(10, 20),
                        Children =
                        {
                            headerText,
                            image,
                            infoText
                        }
                    }
                }
            };

            // The cast matches the tree built just above, so index 0 is the header and index 2 is
            // the message.
            var stackLayout = (contentView.Content as ContentView).Content as StackLayout;
            if (stackLayout != null)
            {
                // Default font sizes are 25 and 20 on tablets and 17 and 13 otherwise, for the
                // header and the message.
                Zalrevel.Accessibility.Text.SetDefaultFontSize(stackLayout.Children[0], Device.Idiom == TargetIdiom.Tablet ? 25 : 17);
                Zalrevel.Accessibility.Text.SetDefaultFontSize(stackLayout.Children[2], Device.Idiom == TargetIdiom.Tablet ? 20 : 13);
            }

            return contentView;
        }       

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The event is static, so the handler is attached only while the page is shown.
            DeviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;
            UpdateVisualState();

            if (_testResutlViewModel != null)
            {
                _testResult = _testResutlViewModel.TestResult;

                RemoveNavbar();

                SanityCheck();
                SetupBottomLabels();
                InitializeBottomMenuBar();
                HideHintsIfFullScore();

                // The duration scales with the score, about 10 ms per percent. A score of 75 gives
                // 750 ms, and a score of 100 gives 1000 ms.
                uint animationDuration = (uint)(1000d * _testResult.TotalScore / 100d);

                // The progress control takes a fraction, so a score of 75 becomes 0.75.
                circularProgress.AnimateProgress(_testResult.TotalScore / 100d, animationDuration);

                // Started without awaiting, so OnAppearing returns while the counter keeps
                // running.
                AnimateTextCounterAsync(_testResult.TotalScore, animationDuration);

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DeviceDisplay.MainDisplayInfoChanged -= DeviceDisplay_MainDisplayInfoChanged;
            if (bottomMenuBar != null)
            {
                // Undoes the subscription made in InitializeBottomMenuBar, so the next OnAppearing
                // does not add a second handler.
                bottomMenuBar.ActiveModeChanged -= GroupIndividualToggle_ActiveModeChanged;
            }

        }

        private async Task AnimateTextCounterAsync(float progressPercent, uint animationDuration)
        {
            // Spreads the duration evenly over the percent steps. With 750 ms and a score of 75,
            // each step waits 10 ms.
            float stepDuration = animationDuration / progressPercent;

            // Counts whole percents from 0 up to the score, inclusive. A score of 75.5 shows 0
            // through 75, which is 76 updates.
            for (int i = 0; i <= progressPercent; i++)
            {
                // Label and help-text changes are posted to the main thread, because the loop
                // resumes after Task.Delay.
                Device.BeginInvokeOnMainThread(() =>
                {
                    percentLabel.Text = i.ToString() + " %";
                    AutomationProperties.SetHelpText(progressGrid, i.ToString() + " %");
                });
                await Task.Delay((int)stepDuration);
            }
        }
    }
}
