/*
 * Shows the chosen organization and site with a confirmation animation before onboarding moves on.
 * The constructor wires the Next button and applies safe-area margins, which are reapplied each
 * time the page appears. The view model is cached from the binding context and supplies the
 * selected names and the follow-up action, which runs about 1.4 seconds after Next is tapped.
 */
using System;
using Prism.Commands;
using QCPRClassroom.Enums;
using QCPRClassroom.ViewModels;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Xamarin.Forms;
using QCPRClassroom.Controls.Buttons;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingChangeTrainingProviderPage : PageBase
    {
        private OnboardingChangeTrainingProviderPageViewModel _onboardingChangeTrainingProviderPageViewModel;

        public OnboardingChangeTrainingProviderPage() : base(false)
        {
            InitializeComponent();
            Orientation = (Device.Idiom == TargetIdiom.Tablet) ? PageOrientation.Both : PageOrientation.Portrait;

            // The getter builds a new DelegateCommand on each read, so this assigns one instance
            // to the button.
            NextButton.Command = NextCommand;

            AdjustBottomOnNotch();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AdjustBottomOnNotch();
        }

        private void AdjustBottomOnNotch()
        {
            var notchMargin = NotchSafeArea();

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if (notchMargin.Top > 0)
                {
                    var labelMargin = InstructorModeLabel.Margin;
                    labelMargin.Top = notchMargin.Top;
                    InstructorModeLabel.Margin = labelMargin;
                }
            }
            
            // Clearing Top keeps only the side and bottom insets for BottomContainer, so the top
            // inset affects only the tablet label above.
            notchMargin.Top = 0;

            BottomContainer.Margin = notchMargin;
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A direct cast, so a binding context of another type throws InvalidCastException;
            // NextCommand reads this field when tapped.
            _onboardingChangeTrainingProviderPageViewModel = (OnboardingChangeTrainingProviderPageViewModel)BindingContext;
        }

        public DelegateCommand NextCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    BlueOverlay.IsVisible = true;
                    GlobeCheckImage.IsVisible = true;
                    SelectedLocationText.IsVisible = true;

                    // Each child runs over its fraction of the whole animation: the button hides
                    // in the first 20%, the overlay fades in and the globe slides left by half the
                    // page width over 0–90% (width 400 gives Left -200), then the check and text
                    // fade in over the last 10%.
                    var doneAnimation = new Animation()
                        .WithConcurrent(new Animation((d) => NextButton.Opacity = d, 0, 0), 0, 0.2)
                        .WithConcurrent(new Animation((d) => BlueOverlay.Opacity = d, 0, 1), 0, 0.9)
                        .WithConcurrent(new Animation((d) => GlobeImage.Margin = new Thickness() { Left = d }, 0, (this.Width / 2) * -1), 0, 0.9)
                        .WithConcurrent(new Animation((d) => GlobeCheckImage.Opacity = d, 0, 1), 0.9, 1)
                        .WithConcurrent(new Animation((d) => SelectedLocationText.Opacity = d, 0, 1), 0.9, 1);

                    SelectedOrgText.Text = _onboardingChangeTrainingProviderPageViewModel.SelectedOrganization.name;
                    SelectedSiteText.Text = _onboardingChangeTrainingProviderPageViewModel.SelectedSite.name;
                    doneAnimation.Commit(this, "DoneAnim");

                    // Gives the committed animation time to play before the view model advances.
                    await Task.Delay(1400);
                    await _onboardingChangeTrainingProviderPageViewModel.NextActionAsync();
                });
            }
        }
    }
}
