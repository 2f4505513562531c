/*
 * Shows the class's end result: when the page appears it reads the classroom data set from the
 * bound view model, rounds the unweighted average QCPR test score and picks encouragement text
 * from it. It then plays an animation sequence. A progress circle and a count-up label reach the
 * score, stars follow, then a bottom section slides in. After a further pause it runs the view
 * model's command to open the individual score page.
 */
using System;
using System.Threading.Tasks;
using QCPR.AdvertisedData.Scoring.CustomMath;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Enums;
using QCPRClassroom.Models.Feedback;
using QCPRClassroom.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QCPRClassroom.ViewModels;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;

namespace QCPRClassroom.Views.ClassSummary
{
    public partial class EndClassPage : PageBase
    {
        private ScoringDataSetDto _classroomDataSet;
        private EndClassViewModel _endClassPageViewModel;


        public event EventHandler NewSessionButtonClicked = (a, b) => { };

        public EndClassPage()
        {
            InitializeComponent();

            // Phones are held to landscape; other idioms allow both orientations.
            Orientation = Device.Idiom == TargetIdiom.Phone
                ? PageOrientation.Landscape
                : (PageOrientation.Landscape | PageOrientation.Portrait);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A direct cast, so a binding context of any other non-null type throws here.
            _endClassPageViewModel = (EndClassViewModel)BindingContext;
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_endClassPageViewModel != null)
            {
                _classroomDataSet = _endClassPageViewModel.ClassroomDataSet;
                var qcprScore = Rounding.RoundToInt(_classroomDataSet.SessionSummary.UnweightedAverageQcprTestScore);
                encouragement.Text = FeedbackText.GetSessionEndEncouragement(qcprScore);
                // Not awaited: OnAppearing returns at once while the sequence runs on.
                AnimateCircleAsync(qcprScore, 1800);
            }
        }

        private async Task AnimateCircleAsync(int progressPercent, uint animationDuration)
        {
            // The circle takes a fraction, so a score of 75 becomes 0.75.
            circularProgress.AnimateProgress(progressPercent / 100d, animationDuration);

            // Awaited, so the stars only start once the count-up ends; the circle animates
            // alongside it.
            await AnimateTextCounterAsync(progressPercent, animationDuration);
            var numberOfStars = TestResultScoreHelper.NumberOfStars(progressPercent);
            stars.AnimateResultScore(numberOfStars, animationDuration);

            // The section starts lower by this offset and moves up past its resting place while
            // fading in.
            bottomSection.TranslationY = Device.Idiom == TargetIdiom.Tablet ? 300 : 100;
            bottomSection.IsVisible = true;
            circularProgress.ScaleTo(0.8, 250);
            percentLabel.ScaleTo(0.8, 250);
            circularProgress.TranslateTo(0, Device.Idiom == TargetIdiom.Tablet ? -100 : -30, 250);
            percentLabel.TranslateTo(0, Device.Idiom == TargetIdiom.Tablet ? -100 : -30, 250);
            bottomSection.FadeTo(1, 250);
            bottomSection.TranslateTo(0, Device.Idiom == TargetIdiom.Tablet ? -100 : -50, 250);

            await Task.Delay(1800);
            // Checked again because the binding context may have changed during the delays.
            if (BindingContext is EndClassViewModel)
            {
                (BindingContext as EndClassViewModel)?.GotoSessionSummaryIndividualScorePage.Execute();
            }
        }

        /// <summary>
        /// Does the corresponding part of the code that animates the count-up from 0 to the percentage that it represents in the result-screen
        /// </summary>
        /// <param name="percent">The percentage number that the count-up piece must reach when its animation terminates</param>
        /// <param name="animationDuration">The duration of the count-up animation</param>
        private async Task AnimateTextCounterAsync(int percent, uint animationDuration)
        {
            AutomationProperties.SetName(percentLabel, $"{percent}%");
            // Also avoids dividing by zero below; the label text is then left as it was.
            if (percent <= 0)
            {
                return;
            }

            // Integer division truncates: 1800 ms over 75 gives 24 ms, and with 76 steps (0 to 75)
            // the count takes about 1824 ms.
            var stepDuration = animationDuration / (long) percent;

            for (var i = 0; i <= percent; i++)
            {
                // C# shares one loop variable across all iterations of a for loop, so it is
                // copied first; every posted update then shows its own value.
                var value = i;
                Device.BeginInvokeOnMainThread(() => { percentLabel.Text = $"{value} %"; });

                await Task.Delay((int) stepDuration);
            }
        }
    }
}
