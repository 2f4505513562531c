// Stand-in for QCPR.Race: the results page's view model.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;

namespace QCPR.Race.Results
{
    /// <summary>
    /// The finished race's players, best first, and the ways on: race again, home, or back to the
    /// course app the classroom app was opened from.
    /// </summary>
    public class RaceResultPageViewModel : BindableBase
    {
        /// <summary>The last finished race's ranked players, per helper.</summary>
        private static readonly ConditionalWeakTable<IRaceNativeFormsHelper, IList<RacePlayer>> FinishedRaces =
            new ConditionalWeakTable<IRaceNativeFormsHelper, IList<RacePlayer>>();

        private readonly IRaceNativeFormsHelper _helper;
        private bool _left;

        /// <summary>Creates the view model of the results of the last race run through <paramref name="raceNativeFormsHelper" />.</summary>
        public RaceResultPageViewModel(IRaceNativeFormsHelper raceNativeFormsHelper)
        {
            _helper = raceNativeFormsHelper;
            Players = FinishedRaces.TryGetValue(raceNativeFormsHelper, out var players) ? players : new List<RacePlayer>();
            RaceAgainCommand = new DelegateCommand(() => Leave(_helper.NavigateToRace));
            HomeCommand = new DelegateCommand(() => Leave(_helper.PopToRoot));
            ContinueToCourseCommand = new DelegateCommand(() => Leave(_helper.ContinueToCourseDeliveryPlatform));
        }

        /// <summary>The players, best score first.</summary>
        public IList<RacePlayer> Players { get; }

        /// <summary>Whether the way back to the course app is offered.</summary>
        public bool CanContinueToCourse => _helper.OriginatesFromCourseDeliveryPlatform;

        /// <summary>Goes back to pick the next heat.</summary>
        public ICommand RaceAgainCommand { get; }

        /// <summary>Goes to the app's start page.</summary>
        public ICommand HomeCommand { get; }

        /// <summary>Goes back to the course app.</summary>
        public ICommand ContinueToCourseCommand { get; }

        /// <summary>Hands a finished race's ranked players to the results page that follows.</summary>
        internal static void Hand(IRaceNativeFormsHelper helper, IList<RacePlayer> players)
        {
            FinishedRaces.Remove(helper);
            FinishedRaces.Add(helper, players);
        }

        /// <summary>The back button: goes back to pick the next heat.</summary>
        internal void OnBackButton() => RaceAgainCommand.Execute(null);

        private void Leave(System.Action navigate)
        {
            if (_left)
            {
                return;
            }

            _left = true;
            // Stopped before the app is asked to navigate, so that it cannot stop the scanning the
            // page navigated back to starts on arrival.
            _helper.StopScanning();
            navigate();
        }
    }
}
