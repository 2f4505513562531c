/*
 * Drives the classroom main page: it fills and resets the feedback grid from the view model's
 * events, shows a firmware-update toast, and offers a swipe-left gesture that opens race mode. The
 * view model comes from the binding context, and its events are attached in OnAppearing and
 * detached in OnDisappearing. Grid updates arrive off the UI thread and are marshalled to the main
 * thread before touching views. The race swiper is created on each appearance if it is missing,
 * and it also shows a one-time sliding hint. The page changes its layout to match the device
 * orientation.
 */
namespace QCPRClassroom.Views.Main
{
	using System;
	using System.Linq;
	using System.Threading.Tasks;
	using QCPRClassroom.Accessability;
	using QCPRClassroom.Controls;
	using QCPRClassroom.Enums;
	using QCPRClassroom.Interfaces;
	using QCPRClassroom.Language;
	using QCPRClassroom.ViewModels;
	using QCPRClassroom.ViewModels.MainPage;
	using Xamarin.Essentials;
	using Xamarin.Forms;

	/// <summary>
	/// Main Page on Session State (active/inactive). The MainPage is placed within NavigationPage class.
	/// Navigation from and to the MainPage will be kept inside the NavigationPage object.
	/// </summary>
	public partial class MainPage : PageBase, IAccessibilityPage
	{
		/// <summary>
		/// Set from BindingContext; it stays null until a binding context is assigned, so the
		/// handlers below check it.
		/// </summary>
		private MainPageViewModel _mainPageViewModel;
		/// <summary>
		/// Created lazily by EnsureRaceSwiperPresent, which must run before
		/// EnsureRaceSwipeShownOnce uses it.
		/// </summary>
		private SwipeToRace _swipeToRace;
		/// <summary>
		/// Static, so the animated hint plays at most once per process, across all MainPage
		/// instances.
		/// </summary>
		private static bool _raceSwipeShown;

		/// <summary>
		/// Initializes a new instance of the <see cref="MainPage"/> class.
		/// </summary>
		public MainPage()
		{
			this.InitializeComponent();
			// Phones are locked to portrait, while other idioms may rotate.
			this.Orientation = Device.Idiom == TargetIdiom.Phone ? Enums.PageOrientation.PortraitOnly : Enums.PageOrientation.PortraitAndLandscape;

			if (Device.RuntimePlatform == Device.Android)
			{
				DependencyService.Get<IBluetoothService>().EnableBluetooth();
			}
		}

		/// <summary>
		/// Event that is raised when the BindingContext property changes.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// A null context casts to null, but a context of any other type throws
			// InvalidCastException.
			this._mainPageViewModel = (MainPageViewModel)this.BindingContext;
		}

		private void MainPageViewModel_ApplyGridSettings(object sender, EventArgs e)
		{
			this.classroomGrid.Setup();
		}

		/// <inheritdoc/>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Pages opened from the course delivery platform get no race swiper and no hint.
			if (!Settings.Settings.OriginatesFromCourseDeliveryPlatform)
			{
				this.EnsureRaceSwiperPresent();

				this.EnsureRaceSwipeShownOnce();
			}

			if (this._mainPageViewModel != null)
			{
				// Each handler is removed before it is added, so repeated appearances never attach
				// it twice.
				this._mainPageViewModel.CellsUpdated -= this.MainPageViewModel_CellsUpdated;
				this._mainPageViewModel.CellsUpdated += this.MainPageViewModel_CellsUpdated;

				this._mainPageViewModel.FeedbackCellDataUpdated -= this.MainPageViewModel_FeedbackCellDataUpdated;
				this._mainPageViewModel.FeedbackCellDataUpdated += this.MainPageViewModel_FeedbackCellDataUpdated;

				this._mainPageViewModel.ApplyGridSettings -= this.MainPageViewModel_ApplyGridSettings;
				this._mainPageViewModel.ApplyGridSettings += this.MainPageViewModel_ApplyGridSettings;

				this._mainPageViewModel.ManikinWithOldFirmwareConnected -= this.MainPageViewModel_ManikinWithOldFirmwareConnectedAsync;
				this._mainPageViewModel.ManikinWithOldFirmwareConnected += this.MainPageViewModel_ManikinWithOldFirmwareConnectedAsync;

				this._mainPageViewModel.HideFirmwareUpdateToast -= this.HideFirmwareUpdateToast;
				this._mainPageViewModel.HideFirmwareUpdateToast += this.HideFirmwareUpdateToast;
			}

			// While the toast is shown, the grid's voice-over is turned off, and it is turned back
			// on when the toast hides.
			this.NeedToUpdateFirmwareToastElement.MessageShown -= this.RemoveGridVoiceOver;
			this.NeedToUpdateFirmwareToastElement.MessageShown += this.RemoveGridVoiceOver;

			this.NeedToUpdateFirmwareToastElement.MessageHide -= this.AddGridVoiceover;
			this.NeedToUpdateFirmwareToastElement.MessageHide += this.AddGridVoiceover;
		}

		private void HideFirmwareUpdateToast(object sender, EventArgs e)
		{
			this.HideFirmwareUpdateToast();
		}

		public void HideFirmwareUpdateToast()
		{
			// Hiding is skipped when the toast is not visible, and the hide task is not awaited.
			if (this.NeedToUpdateFirmwareToastElement.IsVisible)
			{
				this.NeedToUpdateFirmwareToastElement.HideAsync();
			}
		}

		private void AddGridVoiceover(object sender, EventArgs e)
		{
			this.classroomGrid.EnableVoiceOver();
		}

		private void RemoveGridVoiceOver(object sender, EventArgs e)
		{
			this.classroomGrid.DisableVoiceOver();
		}

		/// <inheritdoc/>
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);

			// Only Portrait shows the top menu. Landscape and any other reported orientation show
			// the left menu instead.
			this.TopMenu.IsVisible = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait;
			this.LeftMenu.IsVisible = !this.TopMenu.IsVisible;
			this.classroomGrid.Padding = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? new Thickness(10, 0, 10, 10) : new Thickness(0, 10, 10, 10);

			// Only Landscape sets landscape mode; every other orientation, including an unknown
			// one, clears it.
			if (DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
			{
				this._mainPageViewModel.SetLandscapeMode(true);
			}
			else
			{
				this._mainPageViewModel.SetLandscapeMode(false);
			}
		}

		/// <inheritdoc/>
		protected override void OnDisappearing()
		{
			if (this._mainPageViewModel != null)
			{
				this._mainPageViewModel.CellsUpdated -= this.MainPageViewModel_CellsUpdated;
				this._mainPageViewModel.FeedbackCellDataUpdated -= this.MainPageViewModel_FeedbackCellDataUpdated;
				this._mainPageViewModel.ApplyGridSettings -= this.MainPageViewModel_ApplyGridSettings;
				this._mainPageViewModel.ManikinWithOldFirmwareConnected -= this.MainPageViewModel_ManikinWithOldFirmwareConnectedAsync;
			}

			base.OnDisappearing();
		}

		private void MainPageViewModel_CellsUpdated(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// While the debug simulator fills the grid, the scanned cells leave it alone.
				if (this._mainPageViewModel != null && !Settings.DebugSettings.RunSimulator)
				{
					// Cells with a hint are drawn, and cells without one are reset. The cell's
					// Name is parsed as its grid index, so a non-numeric name throws
					// FormatException.
					foreach (ClassroomFeedbackCell cell in this._mainPageViewModel.FeedbackCells)
					{
						if (cell.HintOfImprovement != null)
						{
							this.classroomGrid.AddOrUpdateView(cell,
							this._mainPageViewModel.SessionType,
							this._mainPageViewModel.IsSessionRunning,
							Settings.DebugSettings.IsDebugMode,
							int.Parse(cell.Name));
						}
						else
						{
							this.classroomGrid.ResetCell(cell, this._mainPageViewModel.SessionType, int.Parse(cell.Name));
						}
					}
				}
			});
		}

		/// <summary>
		/// The debug simulator's cells (see RunSimulator) go into the grid as the scanned cells do.
		/// </summary>
		private void MainPageViewModel_FeedbackCellDataUpdated(object sender, FeedbackCellDataUpdatedArgs e)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				foreach (var cell in e.FeedbackCellData)
				{
					// Uses the session type carried in the event args rather than the view model's
					// SessionType.
					this.classroomGrid.AddOrUpdateView(cell, e.SessionType, this._mainPageViewModel.IsSessionRunning, Settings.DebugSettings.IsDebugMode, int.Parse(cell.Name));
				}
			});
		}

		private async void MainPageViewModel_ManikinWithOldFirmwareConnectedAsync(object sender, EventArgs e)
		{
			await this.NeedToUpdateFirmwareToastElement.ShowAsync();
		}

		private void EnsureRaceSwipeShownOnce()
		{
			// When voice-over is running, the animation is skipped but the flag stays false, so
			// the hint can still play on a later appearance.
			if (!_raceSwipeShown && !this._mainPageViewModel.IsVoiceOverRunning)
			{
				_raceSwipeShown = true;
				Device.BeginInvokeOnMainThread(async () =>
				{
					this._swipeToRace.RaceSwiperText = Localization.SwipeLeftForRaceMode;
					// The swiper sits at the right screen edge, so shifting it by 90% of its width
					// slides it into view. With a width of 200 it moves to -180, waits 2 s, then
					// slides back off to the right.
					await this._swipeToRace.TranslateTo(-1 * this._swipeToRace.Width * 0.9, 0, 500);
					await Task.Delay(2000);

					await this._swipeToRace.TranslateTo(App.Current.MainPage.Width, 0, 500);
					this._swipeToRace.RaceSwiperText = Localization.SwipeLeftForRaceModeShort;
				});
			}
			else
			{
				this._swipeToRace.RaceSwiperText = Localization.SwipeLeftForRaceModeShort;
			}
		}

		private void EnsureRaceSwiperPresent()
		{
			// The swiper is added only once per layout, so later appearances reuse the existing
			// one.
			if (!this.MainLayout.Children.Any(x => x is SwipeToRace))
			{
				this._swipeToRace = new SwipeToRace();
				this._swipeToRace.SetBinding(IsVisibleProperty, $"_mainPageViewModel.IsVoiceOverRunning");

				if (Device.RuntimePlatform == Device.Android)
				{
					// On Android it is placed at 15% of the screen height, and elsewhere at 30% of
					// the page height, both starting just past the right edge.
					this.MainLayout.Children.Add(this._swipeToRace, new Point((double)App.ScreenWidth, App.ScreenHeight * 0.15));
				}
				else
				{
					this.MainLayout.Children.Add(this._swipeToRace, new Point(App.Current.MainPage.Width, App.Current.MainPage.Height * 0.3));
				}

				var swipeGestureRecognizer = new PanGestureRecognizer();
				swipeGestureRecognizer.PanUpdated += (s, e) =>
				{
					// Swipes are ignored while a session runs or voice-over is active; voice-over
					// users use HandleAccessibilityScroll instead.
					if (!this._mainPageViewModel.IsSessionRunning && !this._mainPageViewModel.IsVoiceOverRunning)
					{
						switch (e.StatusType)
						{
							case GestureStatus.Running:
								var tempPosition = this._swipeToRace.TranslationX;
								// The drag is followed only while it stays within 90% of the
								// swiper's width. With a width of 200, TotalX -150 gives 30 > 0
								// and is followed, while TotalX -200 gives -20 and keeps the last
								// position.
								if (e.TotalX + (this._swipeToRace.Width * 0.9) > 0)
								{
									tempPosition = e.TotalX;
								}

								if (Device.RuntimePlatform == Device.Android)
								{
									// On Android the swiper moves only when the drag goes both
									// left and up.
									if (e.TotalX < 0 && e.TotalY < 0)
									{
										this._swipeToRace.TranslationX = tempPosition;
									}
								}
								else
								{
									this._swipeToRace.TranslationX = tempPosition;
								}

								break;
							case GestureStatus.Completed:
							case GestureStatus.Canceled:

								// Race mode opens once the swiper passes 30% of the page width to
								// the left. With a page width of 400, a TranslationX below -120
								// navigates.
								if (this._swipeToRace.TranslationX < -1 * App.Current.MainPage.Width * 0.3)
								{
									this.NavigateToRace();
								}

								// The swiper always slides back off screen, whether or not race
								// mode was opened; this animation is not awaited.
								this._swipeToRace.TranslateTo(App.Current.MainPage.Width, 0, 500);
								break;
							default:
								break;
						}
					}
				};

				this.MainLayout.GestureRecognizers.Add(swipeGestureRecognizer);
			}
		}

		private void NavigateToRace()
		{
			// Does nothing if the command is null.
			this._mainPageViewModel.NavigateToRaceCommand?.Execute();
		}

		/// <summary>
		/// Returns true for Left, which opens race mode, and for Down, which hides the toast; any
		/// other direction returns false.
		/// </summary>
		public bool HandleAccessibilityScroll(SwipeDirection direction)
		{
			switch (direction)
			{
				case SwipeDirection.Left:
					NavigateToRace();
					return true;
				case SwipeDirection.Down:
					HideFirmwareUpdateToast();
					return true;
				default:
					break;
			}

			return false;
		}
	}
}
