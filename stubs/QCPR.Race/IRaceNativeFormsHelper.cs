// Stand-in for QCPR.Race: what the race screens need from the app that hosts them. The app's
// RaceNativeFormsHelper implements it; the race calls it in this order: StartScanning (race page
// shown), PrepareForStartGame (before the countdown), StartGame (at "Go"), PlayerReachedFinishLine,
// StopGame, AddHintTextToPlayers, NavigateToResults, then from the results page NavigateToRace,
// PopToRoot or ContinueToCourseDeliveryPlatform, with StopScanning as each screen is left.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QCPR.Race
{
    /// <summary>
    /// The app's side of a race: its players, their live scores, the data collection and the
    /// navigation between the race screens and the app's own pages.
    /// </summary>
    public interface IRaceNativeFormsHelper
    {
        /// <summary>Set by the race page; the app hands it each player. Returns whether the player was added.</summary>
        Func<RacePlayer, bool> AddPlayer { get; set; }

        /// <summary>Set by the race page; the app reports a player's live score (device id, score).</summary>
        Action<string, int> ScoreRecieved { get; set; }

        /// <summary>Set by the race page; the app reports a player whose manikin was switched off (device id).</summary>
        Action<string> RemovePlayerAction { get; set; }

        /// <summary>The most players a race takes on a phone.</summary>
        int MaxPlayersPhone { get; }

        /// <summary>The most players a race takes on a tablet or larger.</summary>
        int MaxPlayersTablet { get; }

        /// <summary>Whether the app was opened from a course app, which the results page then offers to return to.</summary>
        bool OriginatesFromCourseDeliveryPlatform { get; }

        /// <summary>The players picked for the race.</summary>
        IList<RacePlayer> Players { get; }

        /// <summary>The race page is shown: hand over the players and start listening to the manikins.</summary>
        Task StartScanning();

        /// <summary>A race screen is left: stop listening to the manikins.</summary>
        void StopScanning();

        /// <summary>The countdown starts.</summary>
        void PrepareForStartGame();

        /// <summary>"Go": scores start to arrive through <see cref="ScoreRecieved" />.</summary>
        void StartGame();

        /// <summary>A player crossed the finish line.</summary>
        void PlayerReachedFinishLine(RacePlayer player);

        /// <summary>The race is over.</summary>
        void StopGame();

        /// <summary>Sets each player's hint from the finished race's results; after <see cref="StopGame" />.</summary>
        void AddHintTextToPlayers(IList<RacePlayer> players);

        /// <summary>Asks the app to show the results page.</summary>
        void NavigateToResults(IList<RacePlayer> players);

        /// <summary>Asks the app to go back to picking the next heat.</summary>
        void NavigateToRace();

        /// <summary>Asks the app to leave the race screens for its start page.</summary>
        void PopToRoot();

        /// <summary>Asks the app to return to the course app it was opened from.</summary>
        void ContinueToCourseDeliveryPlatform();
    }
}
