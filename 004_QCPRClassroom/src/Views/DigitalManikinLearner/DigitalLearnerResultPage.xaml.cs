/*
 * Lays out the learner result page by device orientation. On phones, the constructor and each
 * display-info change switch the header and quit-button visual states between Landscape and
 * Portrait and resize three flex items. Other idioms are put in the Landscape state once. The
 * learner name label is filled from the view model when the binding context is set.
 */
using QCPRClassroom.Language;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views.DigitalManikinLearner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLearnerResultPage
    {
        public DigitalLearnerResultPage()
        {
            InitializeComponent();

            if (Device.Idiom == TargetIdiom.Phone)
            {
                UpdateVisualState();
                UpdateFlexLayoutComponents();
            }
            else
            {
                // Non-phone devices stay in Landscape, because the display handler only reacts on
                // phones.
                UpdateVisualState(DisplayOrientation.Landscape);
            }
            
            // The handler is removed when the page disappears and added again when it reappears.
            DeviceDisplay.MainDisplayInfoChanged += MainDisplayInfoChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding leaves exactly one subscription, since the constructor
            // already added it; otherwise each change would run the handler twice.
            DeviceDisplay.MainDisplayInfoChanged -= MainDisplayInfoChanged;
            DeviceDisplay.MainDisplayInfoChanged += MainDisplayInfoChanged;
            // The handler ignores its arguments, so passing null is enough to reapply the layout
            // for any rotation that happened while the page was hidden.
            MainDisplayInfoChanged(this, null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DeviceDisplay.MainDisplayInfoChanged -= MainDisplayInfoChanged;
        }
        
        private void MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                UpdateVisualState();
                UpdateFlexLayoutComponents();
            }
        }
        
        private void UpdateFlexLayoutComponents()
        {
            if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
            {
                // A relative basis of 0.3 gives each of the three items 30% of the flex line.
                FlexLayout.SetBasis(QuitButtonLayout, new FlexBasis(0.3f, true));
                FlexLayout.SetBasis(ScoreHeaderLabel, new FlexBasis(0.3f, true));
                FlexLayout.SetBasis(SessionTypeLayout, new FlexBasis(0.3f, true));
            }
            else
            {
                FlexLayout.SetBasis(QuitButtonLayout, FlexBasis.Auto);
                FlexLayout.SetBasis(ScoreHeaderLabel, FlexBasis.Auto);
                FlexLayout.SetBasis(SessionTypeLayout, FlexBasis.Auto);
            }
        }
        
        private void UpdateVisualState(DisplayOrientation? displayOrientation = null)
        {
            // Callers that pass no orientation get the current one; 'Landscape' maps to that state
            // name, anything else to 'Portrait'.
            displayOrientation ??= DeviceDisplay.MainDisplayInfo.Orientation;
            var visualState = displayOrientation == DisplayOrientation.Landscape
                ? nameof(DisplayOrientation.Landscape)
                : nameof(DisplayOrientation.Portrait);

            VisualStateManager.GoToState(HeaderLayout2, visualState);
            VisualStateManager.GoToState(QuitButtonLayout, visualState);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // With any other binding context type, the label keeps its current text.
            if (BindingContext is ViewModels.DigitalManikinLearner.DigitalLearnerResultViewModel viewModel)
                NameLabel.Text = viewModel.LearnerService.LearnerName;
        }
    }
}
