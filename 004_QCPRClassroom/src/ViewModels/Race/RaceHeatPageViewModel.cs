/*
 * View model of the page where connected manikins are picked for a race heat. When the page is
 * navigated to, it takes feedback cells and a data manager from the navigation parameters or
 * builds fresh ones, then starts BLE scanning and a one-second timer. Each tick refreshes live
 * feedback and keeps one RaceHeatCellViewModel per manikin name, handing new or re-shown ones to
 * the page through AddPlayer and reporting switched-off sensors through ManikinInactive.
 * PlayerClicked enforces the per-heat limit. The start command copies the selected players, the
 * sessions and the data manager into the shared RaceNativeFormsHelperDataResolver, applies race
 * styles and opens the race page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Zalrevel.PCL.Bluetooth.BLE;
using Prism.Services;
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.Context;
using Zalrevel.PCL;
using Prism.Navigation;
using QCPRClassroom.Constants;
using QCPRClassroom.Controls.Race;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models.Feedback;
using QCPRClassroom.Race;
using QCPRClassroom.Resolvers;
using QCPRClassroom.Settings;
using QCPRClassroom.ViewModels.MainPage;
using SharedAppWeb;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

using QCPRClassroom.Language;

namespace QCPRClassroom.ViewModels.Race
{
	public class RaceHeatPageViewModel : ViewModelBase
	{
		private List<ClassroomFeedbackCell> _sessions;
		private DataManager _classroomDataManager;
		private readonly Timer _backgroundTimer;
		private readonly List<RaceHeatCellViewModel> _playerViewModels;
		private bool _scanning;
		private readonly IAdapter _adapter;
		private readonly IDependencyService _dependencyService;
		private readonly RaceNativeFormsHelper _raceNativeFormsHelper;
		private readonly RaceNativeFormsHelperDataResolver _raceNativeFormsHelperDataResolver;
		public Action<RaceHeatCellViewModel> AddPlayer { get; set; }
		public Action<string> ManikinActivity { get; set; }
		public Action<string> ManikinInactive { get; set; }
		private ObservableBLEAdapter _bleWrapper;
		private RaceNativeFormsHelperNavigationStackResolver _raceNativeFormsHelperNavigationStackResolver;
		/// <summary>
		/// Evaluated once per process: 6 on phones, 12 on every other idiom.
		/// </summary>
		private readonly static int MaxPlayersPerHeat = Device.Idiom == TargetIdiom.Phone ? 6 : 12 ;
		
		public ICommand StartGameCommand { get; }
		public bool IsReadyToRace => _playerViewModels.Any(a => a.IsSelected);

		public int SelectedPlayers => _playerViewModels.Count(p => p.IsSelected);

		private readonly IDataManagerResolver _dataManagerResolver;
		private ISettingsService _settingService;
		private IExternalOpener _externalOpener;

		private string _totalManikinsText;
		public string TotalManikinsText
		{
			get
			{
				// With none selected this gives the localized prompt; with 3 selected on a tablet
				// it gives "3/12". The text is cached for TotalManikinsTextAccessability.
				_totalManikinsText = "";
				var amountOfSelectedManikins = _playerViewModels.Count(p => p.IsSelected);
				if (amountOfSelectedManikins < 1)
				{
					_totalManikinsText = Localization.RaceSelectionScreenSelectAmbulances;
				}
				else
				{
					_totalManikinsText = $"{amountOfSelectedManikins}/{MaxPlayersPerHeat}";
				}

				// To make it evaluate again
				NotifyPropertyChanged("TotalManikinsTextAccessability");
				return _totalManikinsText;
			}
		}

		public string TotalManikinsTextAccessability
		{
			get
			{
				if (_playerViewModels.Count(p => p.IsSelected) >= 1)
				{
					// Turns "3/12" into "3 of 12 manikins selected"; it reuses the cached text, so
					// it relies on TotalManikinsText having been read first.
					return _totalManikinsText?.Replace("/", " of ") + " manikins selected";
				}
				return _totalManikinsText;
			}
		}
		public event EventHandler NavigateBack;

		public RaceHeatPageViewModel(INavigationService navigationService, IExternalOpener externalOpener, ISettingsService settingService,
			IDataManagerResolver dataManagerResolver, IDependencyService dependencyService, IPageDialogService dialogService, RaceNativeFormsHelperDataResolver raceNativeFormsHelperDataResolver, RaceNativeFormsHelperNavigationStackResolver raceNativeFormsHelperNavigationStackResolver,
			IAnalyticsService analyticsService)
			: base(navigationService, dialogService, analyticsService)
		{
			_dependencyService = dependencyService;
			_raceNativeFormsHelperNavigationStackResolver = raceNativeFormsHelperNavigationStackResolver;
			_dataManagerResolver = dataManagerResolver;
			_settingService = settingService;
			_externalOpener = externalOpener;
			_adapter = dependencyService.Get<IAdapterLocator>().Current();
			_playerViewModels = new List<RaceHeatCellViewModel>();

			StartGameCommand = new Command(async () => await NavigateToRaceAsync());
			_backgroundTimer = new Timer(1000);
			// Attached once for the life of the view model; StopScanning only stops the timer and
			// leaves the handler in place.
			_backgroundTimer.Elapsed += UpdateUiState;
			_raceNativeFormsHelperDataResolver = raceNativeFormsHelperDataResolver;

		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			// A missing parameter leaves the page with an empty list of cells.
			if (parameters.GetValue<List<ClassroomFeedbackCell>>("FeedbackCellData") != null)
			{
				_sessions = parameters.GetValue<List<ClassroomFeedbackCell>>("FeedbackCellData");
			}
			else
			{
				_sessions = new List<ClassroomFeedbackCell>();
			}


			if (parameters.GetValue<DataManager>("ClassroomDataManager") != null)
			{
				_classroomDataManager = parameters.GetValue<DataManager>("ClassroomDataManager");
			}
			else
			{
				// With no data manager passed in, a new one is created and the cells are rebuilt
				// from the grid settings.
				_classroomDataManager = _dataManagerResolver.GetNew();
				ResetGridCells();
			}

			// The returned task is not awaited, so this method finishes while the adapter starts
			// scanning.
			StartScanning();

			// Lets the race helper side reach this page's navigation stack.
			_raceNativeFormsHelperNavigationStackResolver.NavigationService = NavigationService;
			
		}



		public override void OnNavigatedFrom(INavigationParameters parameters)
		{
			base.OnNavigatedFrom(parameters);
			// Only the flag is cleared here, so a later StartScanning passes its guard and builds
			// a new wrapper and subscription.
			_scanning = false;
		}


		public override void OnAppearing()
		{
			base.OnAppearing();
		}

		public override void OnDisappearing()
		{
			base.OnDisappearing();
			StopScanning();
		}

		/// <summary>
		/// Rebuilds the cell list in place with zero-padded names: showing 3 manikins gives "01",
		/// "02", "03", or "43", "44", "45" when the 43 to 84 range is set.
		/// </summary>
		private void ResetGridCells()
		{
			_sessions.Clear();

			int manikinStartrange = 1;
			if (ClassroomGridSettings.ManikinRangeSet == ManikinNumberRange.FortyThreeToEightyFour)
			{
				manikinStartrange = 43;
			}

			var fromNr = ClassroomGridSettings.AmountOfManikinsToShow;
			for (int i = 0; i < fromNr; i++)
			{
				var nameStr = $"{manikinStartrange:00}";
				_sessions.Add(new ClassroomFeedbackCell()
				{
					Name = nameStr
				});
				manikinStartrange++;
			}
		}

		private void UpdateUiState(object sender, ElapsedEventArgs e)
		{
			Device.BeginInvokeOnMainThread(() =>
			{

				// Runs on the UI thread because the cells and view models are bound to the page.
				_classroomDataManager.SetLiveFeedback(_sessions);


				foreach (var cell in _sessions.Where(s => s.BluetoothDeviceId.HasValue))
				{
					if (cell.SensorIsTurnedOff)
					{
						// Remove returns false when no player has that device id. Once the sensor
						// is back, the next branch finds no player with that name and creates a
						// fresh view model, with its race count starting over.
						_playerViewModels.Remove(
							_playerViewModels.FirstOrDefault(a => a.Player.DeviceId == cell.BluetoothDeviceId.ToString()));
						ManikinInactive?.Invoke(cell.BluetoothDeviceId.ToString());
						continue;
					}

					// should add player to list
					if (_playerViewModels.All(x => x.Player.Name != cell.Name))
					{
						var bluetoothDevice = _bleWrapper.GetDevice(cell.BluetoothDeviceId.Value);
						// The wrapper may not know the device yet; the cell is retried on the next
						// tick.
						if (bluetoothDevice == null)
						{
							continue;
						}

						var player = new RaceHeatCellViewModel(new QCPR.Race.RacePlayer(cell.BluetoothDeviceId.ToString(),
							cell.Name, bluetoothDevice.DisplayName,
							cell.Name));
						AddPlayer?.Invoke(player);
						_playerViewModels.Add(player);
					}
					// Add player that had conection drop
					else if (_playerViewModels.Any(x => x.Player.Name == cell.Name) &&
							 !_playerViewModels.Single(x => x.Player.Name == cell.Name).IsVisible)
					{
						// A player hidden by ClearPlayers keeps its view model and race history
						// and is only shown again and handed back to the page.
						var player = _playerViewModels.Single(x => x.Player.Name == cell.Name);
						player.IsVisible = true;
						AddPlayer?.Invoke(player);
					}


				}

				NotifyPropertyChanged("IsReadyToRace");
				NotifyPropertyChanged("TotalManikinsText");



			});
		}

		public void ClearPlayers()
		{
			// Players stay in the list, so the tick loop re-shows those still connected through
			// its hidden-player branch.
			_playerViewModels.ForEach(a => a.IsVisible = false);

			NotifyPropertyChanged("IsReadyToRace");
			NotifyPropertyChanged("TotalManikinsText");

		}




		public async Task StartScanning()
		{
			// Prevents a second wrapper and a second OnActiveLearner subscription while already
			// scanning.
			if (_scanning)
			{
				return;
			}

			_scanning = true;

			_bleWrapper = ObservableBLEAdapter.GetDefault(_adapter, _classroomDataManager, _sessions);
			_classroomDataManager.OnActiveLearner += OnActiveLearner;
			await _adapter.StartScanningForDevices(false);
			_backgroundTimer.Start();
		}

		public void GoBack()
		{
			// When the app was opened from the course delivery platform, Back returns to that app
			// instead of this app's root page.
			if (_settingService.OriginatesFromCourseDeliveryPlatform)
			{
				_externalOpener.NavigateToApp(_settingService.OriginatesFromCourseDeliveryPlatformAppType, false);
			}
			else
			{
				NavigationService.GoBackToRootAsync();
			}
		}

		private void OnActiveLearner(object sender, QCPR.AdvertisedData.Scoring.Records.Dtos.SampleDto e)
		{
			// Cells are looked up by sensor id; samples from sensors with no cell are ignored.
			var session = _sessions.FirstOrDefault(x => x.SensorId == e.SensorId);

			if (session != null)
			{
				ManikinActivity?.Invoke(session.BluetoothDeviceId.ToString());
			}
		}

		public void StopScanning()
		{
			if (!_scanning)
			{
				return;
			}

			// The adapter's own scanning is not stopped here; only the timer, the wrapper and the
			// subscription are torn down.
			_scanning = false;
			_backgroundTimer.Stop();
			_bleWrapper.Dispose();
			_bleWrapper = null;

			_classroomDataManager.OnActiveLearner -= OnActiveLearner;
		}

		private async Task NavigateToRaceAsync()
		{
			var viewModels = _playerViewModels.Where(x => x.IsSelected).ToList();

			if (!viewModels.Any())
			{
				return;
			}

			// Race counts are updated and selections cleared before navigating, so the heat page
			// is reset when the user comes back.
			SetHasRaced(viewModels);
			ClearSelected();

			// The resolver must be filled before navigation because the race helper reads it on
			// each access during the race.
			_raceNativeFormsHelperDataResolver.Players = viewModels.Select(x => x.Player).ToList();
			_raceNativeFormsHelperDataResolver.Sessions = _sessions;
			_raceNativeFormsHelperDataResolver.ClassroomDataManager = _classroomDataManager;
			RaceClassroomStyles.UpdateStyles();
			await NavigationService.NavigateAsync(NavigationConstants.RacePage, null);
			// Runs once the navigation call completes, hiding every player until the next tick
			// re-shows those still connected.
			ClearPlayers();
		}

		private void ClearSelected()
		{
			foreach (var viewModel in _playerViewModels)
			{
				viewModel.IsSelected = false;
			}
		}

		private static void SetHasRaced(IEnumerable<RaceHeatCellViewModel> viewModels)
		{
			foreach (var viewModel in viewModels)
			{
				viewModel.HasRaced = true;
				// Counts how many heats this manikin has taken part in.
				viewModel.NumberOfPreviousRaces = viewModel.NumberOfPreviousRaces + 1;
			}
		}

		public void PlayerClicked(RaceHeatCellViewModel viewModel)
		{
			// Example with the phone limit of 6: deselecting one of 6 re-enables every cell;
			// selecting a 6th disables every unselected cell; clicking an unselected cell when 6
			// are already selected changes nothing.
			var amountOfSelectedPlayers = _playerViewModels.Count(x => x.IsSelected);
			if (viewModel.IsSelected)
			{
				viewModel.IsSelected = false;
				if (amountOfSelectedPlayers == MaxPlayersPerHeat)
				{
					_playerViewModels.ForEach(p => p.IsDisabled = false);
				}
			}
			else
			{
				if (amountOfSelectedPlayers >= MaxPlayersPerHeat)
				{
					return;
				}
				viewModel.IsSelected = true;

				if (amountOfSelectedPlayers + 1 == MaxPlayersPerHeat)
				{
					_playerViewModels.ForEach(p => p.IsDisabled = !p.IsSelected);
				}
			}

			// Both bindings depend on the selection count that just changed.
			NotifyPropertyChanged("IsReadyToRace");
			NotifyPropertyChanged("TotalManikinsText");
		}


	}
}
