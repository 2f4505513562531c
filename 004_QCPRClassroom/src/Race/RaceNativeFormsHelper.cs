/*
 * Connects the shared race module to the classroom app through its native-forms helper interface.
 * Navigation requests are not performed here; each one is raised as an OnNavigation event carrying
 * a RaceNativeFormsHelperNavigationAction. Race data is read on each access from a shared
 * RaceNativeFormsHelperDataResolver, which the heat page fills before each race. StartScanning
 * hands the players to AddPlayer, starts BLE scanning, subscribes to race scores and runs a
 * one-second check for sensors that turned off; StopScanning undoes these. A race is expected to
 * go PrepareForStartGame, StartGame, StopGame, then AddHintTextToPlayers, which reads the result
 * that StopGame stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrevel.PCL;
using Zalrevel.PCL.Bluetooth.BLE;
using Prism.Services;
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPR.Race;
using QCPRClassroom.Models.Feedback;
using QCPRClassroom.ViewModels.MainPage;
using SharedAppWeb;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using QCPRClassroom.Interfaces;
using Timer = System.Timers.Timer;
using System.Timers;
using System.Threading.Tasks;

namespace QCPRClassroom.Race
{
	public class RaceNativeFormsHelper : QCPR.Race.IRaceNativeFormsHelper
	{
		private bool _scanning;
		private bool _playersAdded;
		private DataManager _classroomDataManager => _dataHelper.ClassroomDataManager;
		public event EventHandler<RaceNativeFormsHelperNavigationArgs> OnNavigation;
		public Action<string, int> ScoreRecieved { get; set; }

		private IList<RacePlayer> _players => _dataHelper.Players;
		public Func<RacePlayer, bool> AddPlayer { get; set; }

		private List<ClassroomFeedbackCell> _sessions => _dataHelper.Sessions;
		private readonly RaceNativeFormsHelperDataResolver _dataHelper;
		private readonly Timer _backgroundTimer;
		private readonly IAdapter _adapter;
		private ObservableBLEAdapter _bleWrapper;
		private RaceNativeFormsHelperNavigationStackResolver _raceNativeFormsHelperNavigationStackResolver;
		private readonly ISettingsService _settingsService;

		public RaceNativeFormsHelper(IDependencyService dependencyService, RaceNativeFormsHelperDataResolver raceNativeFormsHelperDataResolver, RaceNativeFormsHelperNavigationStackResolver raceNativeFormsHelperNavigationStackResolver, ISettingsService settingsService)
		{
			_raceNativeFormsHelperNavigationStackResolver = raceNativeFormsHelperNavigationStackResolver;
			_settingsService = settingsService;
			_adapter = dependencyService.Get<IAdapterLocator>().Current();
			// The resolver's state is read live: this helper is one instance for every race, and
			// the heat page fills the resolver before each one.
			_dataHelper = raceNativeFormsHelperDataResolver;
			// The Elapsed handler is attached in StartScanning and removed in
			// StopAndClearBackgroundTimer, so each scan adds exactly one handler and removing it
			// twice does nothing.
			_backgroundTimer = new Timer(1000);
		}

		public bool DebugMode => Settings.DebugSettings.IsDebugMode;

		public bool ShowActivateManikinsText => false;

		public int MaxPlayersPhone => 4;

		public int MaxPlayersTablet => 12;

		public bool OriginatesFromCourseDeliveryPlatform => Settings.Settings.OriginatesFromCourseDeliveryPlatform;

		public Action<string> RemovePlayerAction { get; set; }
		public Action<bool> SetActivityIndicatorVisiblity { get; set; }
		public IList<RacePlayer> Players => _players;

		public void NavigateToRace()
		{
			OnNavigation?.Invoke(this, new RaceNativeFormsHelperNavigationArgs()
			{
				Action = RaceNativeFormsHelperNavigationAction.GoToHeatPage
			});
		}

		public void NavigateToResults(IList<RacePlayer> players)
		{
			OnNavigation?.Invoke(this, new RaceNativeFormsHelperNavigationArgs()
			{
				Action = RaceNativeFormsHelperNavigationAction.GoToRaceResult
			});
		}

		public async Task StartScanning()
		{
			// The flag is set once and never cleared in this class, so only the first call on this
			// instance passes the players to AddPlayer.
			if (!_playersAdded)
			{
				_playersAdded = true;
				foreach (var player in _players)
				{
					AddPlayer?.Invoke(player);
				}
			}

			// Guards against subscribing to OnRaceScore and the timer twice when StartScanning is
			// called again while already scanning.
			if (_scanning)
			{
				return;
			}

			_scanning = true;

			// A new wrapper is built for every scan over the current data manager and sessions,
			// and StopScanning disposes it.
			_bleWrapper = ObservableBLEAdapter.GetDefault(_adapter, _classroomDataManager, _sessions);

			_classroomDataManager.OnRaceScore += SessionDataOnScoringRecieved;

			await _adapter.StartScanningForDevices(false);

			// The timer is only wired up once the adapter has been asked to start scanning.
			_backgroundTimer.Elapsed += CheckIfDeviceIsDisconnected;
			_backgroundTimer.Start();
		}

		public void StopScanning()
		{
			// The _scanning guard also ensures _bleWrapper is non-null when it is disposed below.
			if (!_scanning)
			{
				return;
			}

			_scanning = false;
			_adapter.StopScanningForDevices();
			_bleWrapper.Dispose();
			_bleWrapper = null;

			_classroomDataManager.OnRaceScore -= SessionDataOnScoringRecieved;

			StopAndClearBackgroundTimer();
		}

		public void PrepareForStartGame()
		{
			// Device ids of the players chosen on the heat page, who are the only ones the data
			// manager prepares for this race.
			var ids = _players.Select(p => p.DeviceId);
			_classroomDataManager.PrepareForNewRace(ids, SessionType.Race);
		}

		public void StartGame()
		{
			_classroomDataManager.AtRaceGo();
		}

		public void StopGame()
		{
			_classroomDataManager.StopTest();
			// Must follow StopTest so the recording read is the finished race;
			// AddHintTextToPlayers depends on this value being set.
			_dataHelper.RaceResultData = _classroomDataManager.LatestRecordingDto;
		}

		public void PlayerReachedFinishLine(RacePlayer player)
		{
		}

		public void AddHintTextToPlayers(IList<RacePlayer> players)
		{
			foreach (var player in players)
			{
				// Results are matched to players by manikin name, not device id; a player with no
				// matching result keeps whatever hint text it already had.
				var individualResultDto = _dataHelper.RaceResultData.IndividualResults.FirstOrDefault(x => x.ManikinName.Equals(player.Name));
				if (individualResultDto != null)
				{
					var hintText = FeedbackText.GetRaceStyleFeedbackPerIndividual(individualResultDto.Interpretation, player.Score);
					player.HintText = hintText;
				}
			}

		}
		public void PopToRoot()
		{
			// The timer is stopped first so no disconnection check fires while the navigation is
			// under way.
			StopAndClearBackgroundTimer();
			OnNavigation?.Invoke(this, new RaceNativeFormsHelperNavigationArgs()
			{
				Action = RaceNativeFormsHelperNavigationAction.PopToRoot
			});
		}
		public void ContinueToCourseDeliveryPlatform()
		{
			OnNavigation?.Invoke(this, new RaceNativeFormsHelperNavigationArgs()
			{
				Action = RaceNativeFormsHelperNavigationAction.GoToCourseDeliveryPlatform
			});
		}




		private void SessionDataOnScoringRecieved(object sender, int score)
		{
			// The data manager raises OnRaceScore with the device id as the sender.
			var deviceId = (string)sender;
			ScoreRecieved?.Invoke(deviceId, CalculateScore(score));
		}

		private int CalculateScore(int score)
		{
			var isDebug = DebugMode;
			// In debug mode every score is multiplied by 20, for example 5 becomes 100; otherwise
			// it passes through unchanged.
			return score * (isDebug ? 20 : 1);
		}
		private void CheckIfDeviceIsDisconnected(object sender, ElapsedEventArgs e)
		{
			// System.Timers.Timer raises Elapsed on a thread-pool thread, so the work is moved to
			// the UI thread that owns the cells and callbacks.
			Device.BeginInvokeOnMainThread(() =>
			{

				_classroomDataManager.SetLiveFeedback(_sessions);


				// Only cells bound to a Bluetooth device are checked; RemovePlayerAction fires on
				// every tick for as long as a sensor stays off.
				foreach (var cell in _sessions.Where(s => s.BluetoothDeviceId.HasValue))
				{
					if (cell.SensorIsTurnedOff)
					{
						RemovePlayerAction?.Invoke(cell.BluetoothDeviceId.ToString());
					}
				}





			});
		}
		private void StopAndClearBackgroundTimer()
		{
			_backgroundTimer.Stop();
			_backgroundTimer.Elapsed -= CheckIfDeviceIsDisconnected;
		}
	}

	/// <summary>
	/// Payload of OnNavigation, naming the navigation the app should perform.
	/// </summary>
	public class RaceNativeFormsHelperNavigationArgs
	{
		public RaceNativeFormsHelperNavigationAction Action { get; set; }
	}

	/// <summary>
	/// Shared holder written by the heat page before navigating and read on each access by the
	/// helper.
	/// </summary>
	public class RaceNativeFormsHelperDataResolver
	{
		public DataManager ClassroomDataManager { get; set; }
		public IList<RacePlayer> Players { get; set; }
		public List<ClassroomFeedbackCell> Sessions { get; set; }
		public SubSessionDataSetDto RaceResultData { get; set; }
	}


	/// <summary>
	/// Holds the heat page's navigation service, which the heat page assigns in OnNavigatedTo.
	/// </summary>
	public class RaceNativeFormsHelperNavigationStackResolver
	{
		public Prism.Navigation.INavigationService NavigationService { get; set; }
	}
}
