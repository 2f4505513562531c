/*
 * Shows a results page with a score panel and a hint panel side by side, and switches between them
 * when the user swipes or taps the selector labels. Switching slides the panels horizontally by
 * the display width and moves a selection indicator along its bar. A single flag records which
 * panel is showing; the swipe handlers check and flip it, and ShowHint or ShowScore runs the
 * animations. On tablets, orientation picks the visual states, font sizes and flex basis; phones
 * always use the portrait state. Tap recognizers and the display-change handler are attached in
 * OnAppearing and detached in OnDisappearing.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Zalrevel.Accessibility;
using Device = Xamarin.Forms.Device;

namespace QCPRClassroom.Views.Results
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultsPage : PageBase
    {
        /// <summary>
        /// True while the hint panel is showing. OnAppearing, rotation handling and both swipe
        /// handlers read it.
        /// </summary>
        bool _isSwipedLeft = false;
        TapGestureRecognizer _scoreTapGestureRecognizer;
        TapGestureRecognizer _hintTapGestureRecognizer;

        public ResultsPage() : base()
        {
            InitializeComponent();
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                UpdateVisualState();
                UpdateFlexLayoutComponents();

            }
            else
            {
                // Phones are pinned to the Portrait state here, and later updates only run on
                // tablets, so rotating a phone never changes these states.
                UpdateVisualState(DisplayOrientation.Portrait);
            }

            _scoreTapGestureRecognizer = new TapGestureRecognizer();
            // Taps go through the swipe handler so its flag guard also applies to them. The event
            // args are passed as null and are not read.
            _scoreTapGestureRecognizer.Command = new Command(() =>
            {
                OnSwipedRight(this, null);
            });

            _hintTapGestureRecognizer = new TapGestureRecognizer();
            _hintTapGestureRecognizer.Command = new Command(() =>
            {
                OnSwipedLeft(this, null);
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_isSwipedLeft)
            {
                // Parks the hint panel off-screen to the right. This only happens while the score
                // is showing, so the hint panel keeps its place if it was showing.
                HintLayout.TranslationX = DeviceDisplay.MainDisplayInfo.Width;
            }

            // These are removed again in OnDisappearing, so repeated appearances do not stack
            // duplicate recognizers.
            ScoreSelectorLabel.GestureRecognizers.Add(_scoreTapGestureRecognizer);
            HintSelectorLabel.GestureRecognizers.Add(_hintTapGestureRecognizer);

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                UpdateVisualState();
                UpdateFlexLayoutComponents();
            }
            DeviceDisplay.MainDisplayInfoChanged += MainDisplayInfoChanged;
        }

        protected override void OnDisappearing()
        {
            ScoreSelectorLabel.GestureRecognizers.Remove(_scoreTapGestureRecognizer);
            HintSelectorLabel.GestureRecognizers.Remove(_hintTapGestureRecognizer);
            DeviceDisplay.MainDisplayInfoChanged -= MainDisplayInfoChanged;
            base.OnDisappearing();
        }

        void MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            // Slides the panels again because the display width used for their offsets has
            // changed.
            MoveViewsAfterRotation();

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                UpdateVisualState();
                UpdateFlexLayoutComponents();
            }
        }

        void UpdateFlexLayoutComponents()
        {

            // In landscape, each of the three items gets a relative basis of 0.3, so together they
            // take 90% of the line.
            if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
            {
                ScoreLabel.SetDefaultFontSize(70);
                PercentageLabel.SetDefaultFontSize(36);

                FlexLayout.SetBasis(QuitButtonLayout, new FlexBasis(.3f, true));
                FlexLayout.SetBasis(ScoreHeaderLabel, new FlexBasis(.3f, true));
                FlexLayout.SetBasis(SessionTypeLayout, new FlexBasis(.3f, true));
            }
            else
            {
                ScoreLabel.SetDefaultFontSize(100);
                PercentageLabel.SetDefaultFontSize(46);
                FlexLayout.SetBasis(QuitButtonLayout, FlexBasis.Auto);
                FlexLayout.SetBasis(ScoreHeaderLabel, FlexBasis.Auto);
                FlexLayout.SetBasis(SessionTypeLayout, FlexBasis.Auto);
            }
        }

        /// <summary>
        /// Updates visual state 
        /// </summary>
        /// <param name="displayOrientation">Optional display orientation</param>
        void UpdateVisualState(DisplayOrientation? displayOrientation = null)
        {
            displayOrientation = displayOrientation ?? DeviceDisplay.MainDisplayInfo.Orientation;

            // Any value other than Landscape maps to the Portrait state.
            var stateName = displayOrientation == DisplayOrientation.Landscape ? "Landscape" : "Portrait";

            VisualStateManager.GoToState(HeaderLayout, stateName);
            VisualStateManager.GoToState(QuitButtonLayout, stateName);
            VisualStateManager.GoToState(HintLayout, stateName);
        }

        void MoveViewsAfterRotation()
        {
            // The task is not awaited, so the handler returns at once. The flag is read after the
            // 100 ms delay, so a swipe during that delay decides which panel is shown.
            Task.Run(async () =>
            {
                await Task.Delay(100);

                if (_isSwipedLeft)
                {
                    ShowHint();
                }
                else
                {
                    ShowScore();
                }
            });
        }

        public void OnSwipedLeft(object sender, SwipedEventArgs e)
        {
            // Repeated left swipes do nothing while the hint is already showing.
            if (_isSwipedLeft)
            {
                return;
            }
            _isSwipedLeft = true;

            ShowHint();
        }

        public void OnSwipedRight(object sender, SwipedEventArgs e)
        {
            if (!_isSwipedLeft)
            {
                return;
            }

            _isSwipedLeft = false;
            ShowScore();
        }

        void ShowHint()
        {
            // Moves the indicator to the right end of its bar. For example, a 300-wide bar and a
            // 150-wide indicator give x = 150.
            SelectionIndicator.TranslateTo(SelectionBar.Width - SelectionIndicator.Width, 0);
            HintLayout.TranslateTo(0, 0);
            ScoreLayout.TranslateTo(-DeviceDisplay.MainDisplayInfo.Width, 0);
        }

        void ShowScore()
        {
            SelectionIndicator.TranslateTo(0, 0);
            ScoreLayout.TranslateTo(0, 0);
            // Mirrors ShowHint: the hint slides right by the display width while the score returns
            // to 0.
            HintLayout.TranslateTo(DeviceDisplay.MainDisplayInfo.Width, 0);
        }
    }
}
