// Stand-in for QCPR.Race: the results page, registered by the app for navigation as "RaceResultPage".
using QCPR.Race.Results;
using QCPR.Race.Results.Podium;
using Xamarin.Forms;

namespace QCPR.Race
{
    /// <summary>
    /// The race results: the podium with each player's place, score and hint, and the race again,
    /// home and back-to-course buttons. Its view model is a <see cref="RaceResultPageViewModel" />.
    /// </summary>
    public class RaceResultPage : ContentPage
    {
        private readonly RacePodiumView _podium = new RacePodiumView();

        /// <summary>Creates the page.</summary>
        public RaceResultPage()
        {
            Title = "Race results";
            BackgroundColor = RaceStyles.BackgroundColor;

            var raceAgain = new Button { Text = "Race again", AutomationId = "RaceAgainButton", CornerRadius = RaceStyles.RaceAgainButtonCornerRadius };
            raceAgain.SetBinding(Button.CommandProperty, nameof(RaceResultPageViewModel.RaceAgainCommand));

            var home = new Button { Text = "Home", AutomationId = "HomeButton", ImageSource = RaceStyles.HomeButtonImage };
            home.SetBinding(Button.CommandProperty, nameof(RaceResultPageViewModel.HomeCommand));

            var toCourse = new Button { Text = "Back to the course app", AutomationId = "ContinueToCourseButton" };
            toCourse.SetBinding(Button.CommandProperty, nameof(RaceResultPageViewModel.ContinueToCourseCommand));
            toCourse.SetBinding(IsVisibleProperty, nameof(RaceResultPageViewModel.CanContinueToCourse));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 20,
                    Spacing = 16,
                    Children = { _podium, raceAgain, home, toCourse },
                },
            };
        }

        /// <inheritdoc />
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is RaceResultPageViewModel viewModel)
            {
                _podium.Show(viewModel.Players);
            }
        }

        /// <inheritdoc />
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as RaceResultPageViewModel)?.OnBackButton();
            return true;
        }
    }
}
