/*
 * Code-behind for the race heat page: it wires the start and home buttons and a right swipe to the
 * view model, and once a binding context arrives it hands that view model three callbacks for
 * adding, highlighting and removing player cells in the classroom grid. Each appearance clears the
 * players and resets the grid, and the intro animation plays only on the first appearance of any
 * instance.
 */
using QCPR.PCL.Forms.Common.ValueConverters;
using QCPR.Race;
using QCPR.Race.Results.Podium;
using QCPRClassroom.Accessability;
using QCPRClassroom.Controls.ClassroomGrid.Race;
using QCPRClassroom.Controls.Race;
using QCPRClassroom.ViewModels.Race;
using System;
using System.Threading.Tasks;
using Zalrevel.Accessibility.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace QCPRClassroom.Views.Race
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaceHeatPage : IAccessibilityPage
    {
        private RaceHeatPageViewModel _viewModel;
        /// <summary>
        /// Static, so the flag is shared by all instances and the intro plays once per process.
        /// </summary>
        private static bool _hasShownFancyIntroPage;

        public RaceHeatPage()
        {
            InitializeComponent();

            StartRaceButton.Clicked += StartRaceButton_Clicked;
            HomeButton.Clicked += HomeButton_Clicked;

            // The command depends on _viewModel, which is assigned only in
            // OnBindingContextChanged.
            RootGrid.GestureRecognizers.Add(
                new SwipeGestureRecognizer()
                {
                    Direction = SwipeDirection.Right,
                    Command = new Command(() => { _viewModel.GoBack(); })
                }
            );

            // Design-time sample data: i is tested before it increments, so the first, fourth,
            // seventh… players are marked as raced. For example, the first player tests 0, i
            // becomes 1, and NumberOfPreviousRaces is 1; the fourth tests 3 and gets 4.
            if (DesignMode.IsDesignModeEnabled)
            {
                var i = 0;
                var players = RacePodiumView.DesignPlayers;
                foreach (RacePlayer p in players)
                {
                    var viewModel = new RaceHeatCellViewModel(p)
                    {
                        HasRaced = i++ % 3 == 0
                    };
                    if (viewModel.HasRaced)
                    {
                        viewModel.NumberOfPreviousRaces = i;
                    }

                    AddPlayer(viewModel);
                }
            }
        }

        private void StartRaceButton_Clicked(object sender, EventArgs e) =>
            _viewModel.StartGameCommand.Execute(null);

        private void HomeButton_Clicked(object sender, EventArgs e) =>
            _viewModel.GoBack();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context returns early, leaving the previous view model and its callbacks in
            // place.
            if (BindingContext == null)
            {
                return;
            }

            _viewModel = (RaceHeatPageViewModel)BindingContext;
            // These assignments replace any callbacks set by an earlier binding, so the view model
            // drives this page's grid.
            _viewModel.AddPlayer = AddPlayer;
            _viewModel.ManikinActivity = IdentifyPlayer;
            _viewModel.ManikinInactive = RemovePlayer;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Negating the safe-area insets lets the intro overlay extend under the notch; a top
            // inset of 44 becomes a top padding of -44.
            if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
            {
                var notchSizes = On<iOS>().SafeAreaInsets();
                RaceIntro.Padding = new Thickness(-notchSizes.Left, -notchSizes.Top, -notchSizes.Right, -notchSizes.Bottom);
            }

            // The task is discarded so OnAppearing returns without waiting for the intro
            // animation.
            _ = StartupHeatPageAsync();
        }

        private async Task StartupHeatPageAsync()
        {
            // Null-conditional because the page can appear before a binding context is set.
            _viewModel?.ClearPlayers();
            ClassroomGrid.ResetGrid();
            // The flag is set before the await, so an appearance during the animation does not
            // start it again.
            if (!_hasShownFancyIntroPage)
            {
                RaceIntro.IsVisible = true;
                _hasShownFancyIntroPage = true;
                await RaceIntro.AnimateIntroAndThenDisappearAsync();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void AddPlayer(RaceHeatCellViewModel viewModel)
        {
            var cell = new RaceHeatCell(viewModel)
            {
                Clicked = PlayerClicked
            };
            cell.AnimateManikinActivated();
            // The player's Name is parsed as the grid slot number, so it must be an integer
            // string. The returned placeholder, which may be null, gets its number label selected
            // and becomes the cell's ParentCell.
            var emptyCell = ClassroomGrid.AddView(cell, int.Parse(viewModel.Player.Name));
            emptyCell?.NumberLabelSelected(true);
            cell.ParentCell = emptyCell;
            if (viewModel.HasRaced)
            {
                cell.AnimateHasRacedCheckmark();
            }
        }

        private void RemovePlayer(string deviceId)
        {
            Zalrevel.PCL.Common.Helpers.Log.Debug($"Removing device: {deviceId}", nameof(RemovePlayer));
            // Only the first cell matching the device id is handled; the early return ends the
            // search while the actual removal is queued on the main thread.
            foreach (View child in ClassroomGrid.Children)
            {
                if (child is RaceHeatCell cell)
                {
                    if (cell.ViewModel.Player.DeviceId != deviceId)
                    {
                        continue;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Only a selected cell triggers a screen-reader announcement before it is
                        // deselected and removed from its numbered slot.
                        if (cell.IsSelected)
                        {
                            string announcement = $"Manikin {cell.ViewModel.Player.ShortName}. Lost Connection. {_viewModel.SelectedPlayers} out of 12 manikins selected";
                            DependencyService.Get<IAccessibilityService>().PostAnnouncement(announcement);
                        }

                        cell.IsSelected = false;

                        ClassroomGrid.RemoveCell(cell, int.Parse(cell.ViewModel.Player.Name));
                    });
                    return;
                }
            }
        }

        /// <summary>
        /// Unlike RemovePlayer, this keeps scanning, so every cell with a matching device id
        /// animates its number.
        /// </summary>
        private void IdentifyPlayer(string deviceId)
        {
            foreach (View child in ClassroomGrid.Children)
            {
                if (child is RaceHeatCell cell)
                {
                    if (cell.ViewModel.Player.DeviceId != deviceId)
                    {
                        continue;
                    }

                    cell.AnimateNumber();
                }
            }
        }

        private void PlayerClicked(RaceHeatCellViewModel viewModel)
        {
            _viewModel?.PlayerClicked(viewModel);
        }

        /// <summary>
        /// In accessibility mode a right swipe goes back like the swipe gesture and reports true as
        /// handled; other directions return false.
        /// </summary>
        public bool HandleAccessibilityScroll(SwipeDirection direction)
        {
            if (direction == SwipeDirection.Right)
            {
                _viewModel.GoBack();
                return true;
            }

            return false;
        }
    }
}
