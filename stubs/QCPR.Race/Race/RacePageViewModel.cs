// Stand-in for QCPR.Race: the race page's view model, which runs a race through the app's helper.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using QCPR.Race.Results;
using Xamarin.Forms;

namespace QCPR.Race.Race
{
    /// <summary>
    /// Runs a race: the players come from the helper, the start button counts down 3, 2, 1 and says
    /// "Go", each player's live score is its speed, and the race is over when every player has
    /// crossed the finish line or the stop button is pressed. Then the players are scored by their
    /// average speed, given their hints and the results page is asked for.
    /// </summary>
    public class RacePageViewModel : BindableBase
    {
        /// <summary>
        /// The finish line, in score-seconds: 30 seconds at a score of 100 (and a twentieth of that
        /// in the app's debug mode, which sends scores twenty times larger).
        /// </summary>
        internal const double FinishLine = 100 * 30;

        private const string ReadyText = "Press Start race when everyone is ready.";

        private readonly IRaceNativeFormsHelper _helper;
        private readonly ObservableCollection<RaceLane> _lanes = new ObservableCollection<RaceLane>();
        private readonly Stopwatch _clock = new Stopwatch();
        private RaceState _state = RaceState.Ready;
        private bool _appeared;
        private int _countdown;
        private string _statusText = ReadyText;

        /// <summary>Creates the view model of a race driven through <paramref name="raceNativeFormsHelper" />.</summary>
        public RacePageViewModel(IRaceNativeFormsHelper raceNativeFormsHelper)
        {
            _helper = raceNativeFormsHelper;
            StartCommand = new DelegateCommand(Start);
            StopCommand = new DelegateCommand(Stop);
            HomeCommand = new DelegateCommand(Leave);
        }

        private enum RaceState
        {
            Ready,
            Countdown,
            Racing,
            Finished,
            Left,
        }

        /// <summary>The players' lanes.</summary>
        public IEnumerable Lanes => _lanes;

        /// <summary>What the race is doing: ready, the countdown, "Go", or over.</summary>
        public string StatusText
        {
            get => _statusText;
            private set => SetProperty(ref _statusText, value);
        }

        /// <summary>Whether the race can be started.</summary>
        public bool IsReady => _state == RaceState.Ready;

        /// <summary>Whether the race is on.</summary>
        public bool IsRacing => _state == RaceState.Racing;

        /// <summary>Counts down and starts the race.</summary>
        public ICommand StartCommand { get; }

        /// <summary>Ends the race now.</summary>
        public ICommand StopCommand { get; }

        /// <summary>Leaves the race.</summary>
        public ICommand HomeCommand { get; }

        /// <summary>
        /// The page is shown: takes the players the helper holds and any it hands over, and starts
        /// the helper listening to the manikins.
        /// </summary>
        internal async void OnPageAppearing()
        {
            if (_appeared)
            {
                return;
            }

            _appeared = true;
            _helper.AddPlayer = AddLane;
            _helper.ScoreRecieved = OnScoreReceived;
            _helper.RemovePlayerAction = RemoveLane;
            foreach (var player in _helper.Players ?? new List<RacePlayer>())
            {
                AddLane(player);
            }

            await _helper.StartScanning();
        }

        /// <summary>The back button: leaves the race like the home button.</summary>
        internal void OnBackButton() => Leave();

        private bool AddLane(RacePlayer player)
        {
            var maxPlayers = Device.Idiom == TargetIdiom.Phone ? _helper.MaxPlayersPhone : _helper.MaxPlayersTablet;
            if (_state != RaceState.Ready || _lanes.Count >= maxPlayers || _lanes.Any(l => l.Player.DeviceId == player.DeviceId))
            {
                return false;
            }

            _lanes.Add(new RaceLane(player));
            return true;
        }

        private void RemoveLane(string deviceId)
        {
            var lane = _lanes.FirstOrDefault(l => l.Player.DeviceId == deviceId);
            if (lane != null && _state != RaceState.Finished && _state != RaceState.Left)
            {
                _lanes.Remove(lane);
            }
        }

        private void Start()
        {
            if (_state != RaceState.Ready || _lanes.Count == 0)
            {
                return;
            }

            foreach (var lane in _lanes)
            {
                lane.Reset();
                lane.Player.Score = null;
                lane.Player.HintText = null;
            }

            _helper.PrepareForStartGame();
            SetState(RaceState.Countdown);
            _countdown = 3;
            StatusText = _countdown.ToString();
            Device.StartTimer(TimeSpan.FromSeconds(1), CountDown);
        }

        private bool CountDown()
        {
            if (_state != RaceState.Countdown)
            {
                return false;
            }

            _countdown--;
            if (_countdown > 0)
            {
                StatusText = _countdown.ToString();
                return true;
            }

            StatusText = RaceStyles.GoLabel;
            SetState(RaceState.Racing);
            _clock.Restart();
            _helper.StartGame();
            Device.StartTimer(TimeSpan.FromMilliseconds(250), Tick);
            return false;
        }

        private void OnScoreReceived(string deviceId, int score)
        {
            // Scores come from the data collection's timer thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var lane = _lanes.FirstOrDefault(l => l.Player.DeviceId == deviceId);
                if (_state == RaceState.Racing && lane != null)
                {
                    lane.SetSpeed(score, _clock.Elapsed.TotalSeconds, FinishLine);
                    lane.ShowProgress(FinishLine);
                }
            });
        }

        private bool Tick()
        {
            if (_state != RaceState.Racing)
            {
                return false;
            }

            var now = _clock.Elapsed.TotalSeconds;
            var finished = _lanes.Count(l => l.FinishSeconds.HasValue);
            foreach (var lane in _lanes.Where(l => l.Advance(now, FinishLine)).OrderBy(l => l.FinishSeconds).ToList())
            {
                lane.Place = ++finished;
                _helper.PlayerReachedFinishLine(lane.Player);
            }

            foreach (var lane in _lanes)
            {
                lane.ShowProgress(FinishLine);
            }

            if (_lanes.All(l => l.FinishSeconds.HasValue))
            {
                End();
                return false;
            }

            return true;
        }

        private void Stop()
        {
            if (_state == RaceState.Racing)
            {
                End();
            }
        }

        private void End()
        {
            var end = _clock.Elapsed.TotalSeconds;
            SetState(RaceState.Finished);
            foreach (var lane in _lanes)
            {
                lane.Advance(end, FinishLine);
                lane.Player.Score = lane.AverageSpeed(end);
            }

            StatusText = "The race is over.";
            var players = _lanes
                .OrderByDescending(l => l.Player.Score)
                .ThenBy(l => l.FinishSeconds ?? double.MaxValue)
                .Select(l => l.Player)
                .ToList();
            _helper.StopGame();
            _helper.AddHintTextToPlayers(players);
            RaceResultPageViewModel.Hand(_helper, players);
            _helper.NavigateToResults(players);
        }

        private void Leave()
        {
            if (_state == RaceState.Finished || _state == RaceState.Left)
            {
                return;
            }

            if (_state != RaceState.Ready)
            {
                // The data collection was told of the race, so it is ended there too.
                _helper.StopGame();
            }

            SetState(RaceState.Left);
            // Stopped before the app is asked to navigate, so that it cannot stop the scanning the
            // page navigated back to starts on arrival.
            _helper.StopScanning();
            _helper.PopToRoot();
        }

        private void SetState(RaceState state)
        {
            _state = state;
            RaisePropertyChanged(nameof(IsReady));
            RaisePropertyChanged(nameof(IsRacing));
        }
    }
}
