// Stand-in for QCPR.Race: the race page, registered by the app for navigation as "RacePage".
using QCPR.Race.Race;
using Xamarin.Forms;

namespace QCPR.Race
{
    /// <summary>
    /// The race: a lane per player with its speed and how far it has come, the start, stop and home
    /// buttons, and the countdown. Its view model is a <see cref="RacePageViewModel" />.
    /// </summary>
    public class RacePage : ContentPage
    {
        /// <summary>Creates the page.</summary>
        public RacePage()
        {
            Title = "Race";
            BackgroundColor = RaceStyles.BackgroundColor;

            var status = new Label { FontSize = 28, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
            status.SetBinding(Label.TextProperty, nameof(RacePageViewModel.StatusText));

            var lanes = new StackLayout { Spacing = 10 };
            lanes.SetBinding(BindableLayout.ItemsSourceProperty, nameof(RacePageViewModel.Lanes));
            BindableLayout.SetItemTemplate(lanes, new DataTemplate(() =>
            {
                var name = new Label { TextColor = Color.White };
                name.SetBinding(Label.TextProperty, nameof(RaceLane.NameText));
                name.SetBinding(Label.FontAttributesProperty, nameof(RaceLane.NameFontAttributes));
                var progress = new Label { TextColor = Color.White };
                progress.SetBinding(Label.TextProperty, nameof(RaceLane.ProgressText));
                return new StackLayout { Spacing = 2, Children = { name, progress } };
            }));

            var start = new Button { Text = RaceStyles.StartRaceLabel, AutomationId = "StartRaceButton", CornerRadius = RaceStyles.StartRaceRadius };
            start.SetBinding(Button.CommandProperty, nameof(RacePageViewModel.StartCommand));
            start.SetBinding(IsVisibleProperty, nameof(RacePageViewModel.IsReady));

            var stop = new Button { Text = "Stop race", AutomationId = "StopRaceButton", CornerRadius = RaceStyles.StopButtonRadius };
            stop.SetBinding(Button.CommandProperty, nameof(RacePageViewModel.StopCommand));
            stop.SetBinding(IsVisibleProperty, nameof(RacePageViewModel.IsRacing));

            var home = new Button { Text = "Home", AutomationId = "HomeButton", ImageSource = RaceStyles.HomeButtonImage };
            home.SetBinding(Button.CommandProperty, nameof(RacePageViewModel.HomeCommand));

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 20,
                    Spacing = 16,
                    Children = { home, status, lanes, start, stop },
                },
            };
        }

        /// <inheritdoc />
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as RacePageViewModel)?.OnPageAppearing();
        }

        /// <inheritdoc />
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as RacePageViewModel)?.OnBackButton();
            return true;
        }
    }
}
