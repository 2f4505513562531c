/*
 * A tappable tile for one race player that shows the player's ambulance image and name, copies the
 * view model's IsSelected into the parent grid cell's background, and plays short animations. The
 * constructor binds the view model, fills the image and label, and wires a tap recognizer that
 * starts a click animation and then invokes Clicked. AnimateNumber and AnimateManikinActivated
 * share the _animating flag, so only one of them runs at a time, while the checkmark animation
 * ignores it. A parameterless constructor with sample data exists only for the designer.
 */
using System;
using System.Threading.Tasks;
using Zalrevel.Accessibility;
using QCPR.Race;
using QCPRClassroom.Controls.ClassroomGrid;
using QCPRClassroom.Services;
using QCPRClassroom.Styles;
using QCPRClassroom.ViewModels;
using QCPRClassroom.ViewModels.Race;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.Race
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaceHeatCell
    {
        public RaceHeatCellViewModel ViewModel { get; }
        /// <summary>
        /// Set when AnimateNumber or AnimateManikinActivated starts and cleared in their finished
        /// callbacks, so a second request during a running animation is dropped.
        /// </summary>
        private bool _animating;
        /// <summary>
        /// Wiggle direction, kept across animation ticks because each tick only nudges the rotation
        /// by one degree.
        /// </summary>
        private bool _wiggelingDown;

        public static readonly BindableProperty SelectedProperty = BindableProperty.Create("IsSelected", typeof(bool), typeof(RaceHeatCell), false, BindingMode.OneWay,
            propertyChanged: (bindable, value, newValue) =>
            {
                var cell = (RaceHeatCell)bindable;
                var selected = (bool)newValue;

                // ParentCell is used without a null check, so it must be assigned before the
                // selection first changes.
                cell.ParentCell.BackgroundColor =
                    selected ? Color.White : DebriefStyle.Colors.GridBorderColor;
            });

        public EmptyClassroomGridCell ParentCell { get; set; }

        public Action<RaceHeatCellViewModel> Clicked { get; set; }

        public Color BorderColor { get; set; }

        public bool IsSelected
        {
            get => (bool)GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);
        }

        /// <summary>
        /// Outside design mode, the green checkmark fades in over 1 s, then crossfades over 2 s
        /// into the white one, which stays visible; in design mode the white one just appears.
        /// </summary>
        public void AnimateHasRacedCheckmark()
        {
            if (DesignMode.IsDesignModeEnabled)
            {
                HasRacedCheckMarkWhite.IsVisible = true;
                return;
            }

            HasRacedCheckMarkWhite.IsVisible = true;
            HasRacedCheckMarkWhite.Opacity = 0;
            HasRacedCheckMarkGreen.Opacity = 0;
            HasRacedCheckMarkGreen.IsVisible = true;
            HasRacedCheckMarkGreen.FadeTo(1, 1000)
                .ContinueWith(_ =>
                {
                    // These two fades are not awaited, so they start together and run side by
                    // side.
                    HasRacedCheckMarkGreen.FadeTo(0, 2000);
                    HasRacedCheckMarkWhite.FadeTo(1, 2000);
                });
        }

        /// <summary>
        /// Designer-only: builds a sample player and throws if constructed at runtime.
        /// </summary>
        public RaceHeatCell() : this(new RaceHeatCellViewModel(new RacePlayer("01", "01", "Little Anne 01", "LA01")) { HasRaced = true, NumberOfPreviousRaces = 10 })
        {
            if (!DesignMode.IsDesignModeEnabled)
            {
                throw new Exception("Should only be used for design mode");
            }

            BackgroundColor = DebriefStyle.Colors.UnFilled;
        }

        public RaceHeatCell(RaceHeatCellViewModel viewModel)
        {
            InitializeComponent();

            ViewModel = viewModel;
            BindingContext = viewModel;

            var imageName = RaceColors.GetImageName(viewModel.Player);
            AmbulanceImage.Source = imageName;
            NumberLabel.Text = viewModel.Player.Name;


            var tapRecognizer = new TapGestureRecognizer
            {
                Command = new Command(CellClicked)
            };
            GestureRecognizers.Add(tapRecognizer);

            // Binds to the view model's IsSelected so that SelectedProperty's callback recolors
            // ParentCell whenever the view model changes.
            SetBinding(SelectedProperty, new Binding(nameof(viewModel.IsSelected)));

            if (DesignMode.IsDesignModeEnabled && viewModel.HasRaced)
            {
                HasRacedCheckMarkWhite.IsVisible = true;
            }
        }

        private void CellClicked()
        {
            if (BindingContext == null)
            {
                return;
            }

            // Not awaited, so Clicked runs at once while the animation plays.
            IndicateClickAsync();
            Clicked?.Invoke(ViewModel);
        }

        private async Task IndicateClickAsync()
        {
            // Disabled cells shake with shrinking amplitude (15, 10, 5 px), six 50 ms steps, about
            // 300 ms, then snap back to X = 0.
            if (ViewModel.IsDisabled)
            {
                const uint timeout = 50;
                await AmbulanceImage.TranslateTo(-15, 0, timeout);
                await AmbulanceImage.TranslateTo(15, 0, timeout);
                await AmbulanceImage.TranslateTo(-10, 0, timeout);
                await AmbulanceImage.TranslateTo(10, 0, timeout);
                await AmbulanceImage.TranslateTo(-5, 0, timeout);
                await AmbulanceImage.TranslateTo(5, 0, timeout);
                AmbulanceImage.TranslationX = 0;
            }
            else if (ViewModel.IsSelected)
            {
                // ContinueWith yields a nested task, so the await ends after the shrink to 0.85;
                // the 250 ms return to full size is started but not awaited.
                await AmbulanceImage.ScaleTo(0.85, 250)
                    .ContinueWith(result => AmbulanceImage.ScaleTo(1, 250));
            }
            else
            {
                await AmbulanceImage.ScaleTo(1.1, 250)
                    .ContinueWith(result => AmbulanceImage.ScaleTo(1, 250));
            }
        }

        public void AnimateNumber()
        {
            if (_animating)
            {
                return;
            }

            _animating = true;

            // Over 2000 ms, the image fades out while the name fades in during the first 200 ms,
            // the name wiggles throughout, and the fades reverse in the last 200 ms.
            var animation = new Animation();
            var imageFadeOut = new Animation(x => AmbulanceImage.Opacity = x, 1, 0);
            var numberFadeIn = new Animation(x => NumberLabel.Opacity = x, 0, 1);
            var imageFadeIn = new Animation(x => AmbulanceImage.Opacity = x, 0, 1);
            var numberFadeOut = new Animation(x => NumberLabel.Opacity = x, 1, 0);

            // The tick value is ignored: each tick moves the rotation by one degree, turning at 5
            // and -5, so from 0 it goes 1…5, 4…-5, and so on.
            var numberWiggle = new Animation(x =>
            {
                if ((int)NumberLabel.Rotation == 5)
                {
                    _wiggelingDown = true;
                }
                else if ((int)NumberLabel.Rotation == -5)
                {
                    _wiggelingDown = false;
                }

                if (_wiggelingDown)
                {
                    NumberLabel.Rotation -= 1;
                }
                else
                {
                    NumberLabel.Rotation += 1;
                }
            }, 0, 20);

            animation.Add(0, 0.1, imageFadeOut);
            animation.Add(0, 0.1, numberFadeIn);
            animation.Add(0, 1, numberWiggle);
            animation.Add(0.90, 1, imageFadeIn);
            animation.Add(0.90, 1, numberFadeOut);

            animation.Commit(this, "animation", length: 2000, finished: (d, b) => { _animating = false; });
        }

        public void AnimateManikinActivated()
        {
            if (_animating)
            {
                return;
            }

            _animating = true;
            var manikinActivationAnimation = new Animation();

            // Animating from 0 to 0 hides the image at once rather than fading it out.
            var imageFadeOutQuick = new Animation(x => AmbulanceImage.Opacity = x, 0, 0);
            var imageFadeInQuick = new Animation(x => AmbulanceImage.Opacity = x, 0, 1);
            var numberFadeInQuick = new Animation(x => NumberLabel.Opacity = x, 0, 1);
            var numberFadeOutQuick = new Animation(x => NumberLabel.Opacity = x, 1, 0);

            manikinActivationAnimation.Add(0, 0.15, imageFadeOutQuick);
            manikinActivationAnimation.Add(0, 0.15, numberFadeInQuick);

            manikinActivationAnimation.Add(0.85, 1, imageFadeInQuick);
            manikinActivationAnimation.Add(0.85, 1, numberFadeOutQuick);

            // Over 4000 ms, the name fades in during the first 600 ms, stays up, and hands back to
            // the image in the last 600 ms.
            manikinActivationAnimation.Commit(this, "animation", length: 4000, finished: (d, b) => { _animating = false; });
        }
    }
}
