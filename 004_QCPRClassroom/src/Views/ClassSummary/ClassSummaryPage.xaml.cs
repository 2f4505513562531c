/*
 * Shows a class-level summary of a CPR session, with a hint image for the biggest flaw, star
 * rating, an animated score ring and a percentage counter. The view model arrives through
 * BindingContext and is captured in OnBindingContextChanged. OnAppearing only fills the display
 * once that view model is set. The bottom menu bar handles navigation: switching to Individual
 * mode runs the view model's go-back command. Dismissing detaches the bar handlers and runs the
 * new-class command.
 */
using QCPR.AdvertisedData.Scoring.Records;
using QCPR.AdvertisedData.Scoring.Feedback;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using QCPRClassroom.Enums;
using QCPRClassroom.Styles;
using QCPRClassroom.Views;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;
using QCPRClassroom.Controls.Sessions.Debrief.InSessionTest;
using QCPR.iOS.Classroom.Models.Feedback;
using QCPR.AdvertisedData.Scoring.Context;
using QCPRClassroom.Controls.Buttons;
using Xamarin.Forms.Xaml;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using QCPRClassroom.ViewModels;

namespace QCPRClassroom.Views.ClassSummary
{
    public partial class ClassSummaryPage : PageBase
    {
        /// <summary>
        /// Computed once when the page is constructed, from the device idiom.
        /// </summary>
        public readonly bool IsTablet = Device.Idiom == TargetIdiom.Tablet;
        /// <summary>
        /// Set only in OnBindingContextChanged. While it is null, OnAppearing skips all score, hint
        /// and animation setup.
        /// </summary>
        private ClassSummaryPageViewModel _sessionSummaryPageViewModel;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only phones get safe-area margins, and each element takes just the edges it touches:
            // the left column gets left and top, tests gets top and right, and the bottom bar gets
            // left, right and bottom.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                var notchSafeArea = NotchSafeArea();
                leftColumn.Margin = new Thickness(notchSafeArea.Left, notchSafeArea.Top, 0, 0);

                tests.Margin = new Thickness(0, notchSafeArea.Top, notchSafeArea.Right, 0);
                bottomMenuBar.Margin = new Thickness(notchSafeArea.Left, 0, notchSafeArea.Right, notchSafeArea.Bottom);
            }

            if (_sessionSummaryPageViewModel != null)
            {
                // OnAppearing can run each time the page is shown. The handlers are removed
                // before being added, so only one subscription of each is kept.
                InitializeBottomMenuBar();

                // Reassigned on every appearance, so the command always targets this page's
                // handler.
                _sessionSummaryPageViewModel.ItemInSummaryTappedCommand = new Command<SubSessionDataSet>(SummaryItemTapped);

                // The flaw is mapped to an image using the AdultBreathing session type, and its
                // enum name becomes the screen-reader label.
                hintImage.Source = HintImages.GetImageFilePath(_sessionSummaryPageViewModel.ClassroomDataSet.SessionSummary.BiggestFlaw, SessionType.AdultBreathing);
                AutomationProperties.SetName(hintImage, _sessionSummaryPageViewModel.ClassroomDataSet.SessionSummary.BiggestFlaw.ToString());

                // With no hint triggered, both the image and its tip label are hidden.
                if (_sessionSummaryPageViewModel.ClassroomDataSet.SessionSummary.BiggestFlaw == HintOfImprovement.NoHintsTriggered)
                {
                    hintImage.IsVisible = false;
                    tipLabel.IsVisible = false;
                }

                //Don't animate stars because when they are animated overlap stars cannot be implemented (since a new star needs to be drawn for some portion of every star)
                stars.LightStars(_sessionSummaryPageViewModel.NumberOfStars);

                // Duration scales with the score, from 0 up to 1000 ms at 100 %. For example, a
                // score of 75 gives 750 ms. The ring and the counter share this value so they
                // finish together.
                uint animationDuration = (uint)(1000d * _sessionSummaryPageViewModel.RoundedPercentScore / 100d);

                AutomationProperties.SetName(circularProgress, _sessionSummaryPageViewModel.RoundedPercentScoreText);
                // The ring expects a fraction, so the score is divided by 100 (75 becomes 0.75).
                circularProgress.AnimateProgress(_sessionSummaryPageViewModel.RoundedPercentScore / 100d, animationDuration);

                // Not awaited, so OnAppearing returns while the counter keeps running.
                AnimateTextCounterAsync(_sessionSummaryPageViewModel.RoundedPercentScore, animationDuration);
            }
        }

        public ClassSummaryPage() : base(false)
        {
            InitializeComponent();
            // Phones allow both orientations, and every other idiom is locked to landscape.
            Orientation = Device.Idiom == TargetIdiom.Phone
                ? PageOrientation.Both
                : PageOrientation.Landscape;
            bottomMenuBar.IsBulletpointsVisible = false;
            bottomMenuBar.SetActiveMode(GroupIndividualToggleButtons.Mode.Group);

            stars.SetStarSizeAndAlignStars(DebriefStyle.StarSize);

            //Can't set up BindingContext here as it resets BindingContext to null for some reason -> filling it up in OnBindingContextChanged() instead
        }

        private void InitializeBottomMenuBar()
        {
            bottomMenuBar.Dismissed -= DismissButton_Clicked;
            bottomMenuBar.ActiveModeChanged -= GroupIndividualToggle_ActiveModeChanged;
            bottomMenuBar.Dismissed += DismissButton_Clicked;
            bottomMenuBar.ActiveModeChanged += GroupIndividualToggle_ActiveModeChanged;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A direct cast, so a binding context of another type throws InvalidCastException, and
            // a null context leaves the field null.
            _sessionSummaryPageViewModel = (ClassSummaryPageViewModel) BindingContext;
        }

        private async Task AnimateTextCounterAsync(
            float progressPercent,
            uint animationDuration
        ) {
            // Milliseconds per one-percent step: for example, 750 ms / 75 = 10 ms. The delay below
            // truncates this to whole milliseconds.
            var stepDuration = animationDuration / progressPercent;

            // Counts from 0 up to the score inclusive, so a score of 75 shows 76 values ending at
            // "75 %".
            for (var i = 0; i <= progressPercent; ++i)
            {
                // The loop resumes after Task.Delay, possibly off the UI thread, so label updates
                // are marshalled back to the main thread. The loop variable is shared by all
                // iterations, so each update gets its own copy.
                var value = i;
                Device.BeginInvokeOnMainThread(() =>
                {
                    percentLabel.Text = $"{value} %";
                });

                await Task.Delay((int) stepDuration);
            }
        }

        private void SummaryItemTapped(SubSessionDataSet obj)
        {
        }

        private void GroupIndividualToggle_ActiveModeChanged(
            object sender,
            GroupIndividualToggleButtons.Mode newMode
        ) {
            // Only Individual reacts; choosing Group keeps this page.
            if (newMode == GroupIndividualToggleButtons.Mode.Individual) {
                (BindingContext as ClassSummaryPageViewModel).GoBackToPreviousPageAsync.Execute();
            }
        }

        /// <summary>
        /// Detaches the same two handlers InitializeBottomMenuBar attaches, guarding against the
        /// bar being null.
        /// </summary>
        private void CleanUp()
        {
            if (bottomMenuBar != null)
            {
                bottomMenuBar.ActiveModeChanged -= GroupIndividualToggle_ActiveModeChanged;
                bottomMenuBar.Dismissed -= DismissButton_Clicked;
            }
        }

        private void DismissButton_Clicked(object sender, EventArgs e)
        {
            // Handlers are detached before navigating, so the bar no longer calls this page. The
            // command runs only when the context is the expected view model.
            CleanUp();
            if (BindingContext is ClassSummaryPageViewModel)
            {
                (BindingContext as ClassSummaryPageViewModel).GotToNewClassAsync.Execute();
            }
        }
    }
}
