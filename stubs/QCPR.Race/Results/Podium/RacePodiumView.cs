// Stand-in for QCPR.Race: the podium of the results page.
using System.Collections.Generic;
using QCPR.Race.Results;
using Xamarin.Forms;

namespace QCPR.Race.Results.Podium
{
    /// <summary>
    /// The ranked players of a race, each with its place, score and hint.
    /// </summary>
    public class RacePodiumView : ContentView
    {
        private readonly StackLayout _rows = new StackLayout { Spacing = 12 };

        /// <summary>Creates an empty podium.</summary>
        public RacePodiumView()
        {
            Content = _rows;
        }

        /// <summary>Six sample players with scores and hints, for page designers.</summary>
        public static IList<RacePlayer> DesignPlayers
        {
            get
            {
                var players = new List<RacePlayer>();
                for (var i = 1; i <= 6; i++)
                {
                    players.Add(new RacePlayer($"{i:00}", $"{i:00}", $"Little Anne {i:00}", $"LA{i:00}")
                    {
                        Score = 100 - 7 * (i - 1),
                        HintText = i == 1 ? "Awesome!" : "Compress faster",
                    });
                }

                return players;
            }
        }

        /// <summary>Shows <paramref name="players" />, best first.</summary>
        internal void Show(IList<RacePlayer> players)
        {
            _rows.Children.Clear();
            if (players.Count == 0)
            {
                _rows.Children.Add(new Label { Text = "No manikin took part in the race.", TextColor = Color.White });
            }

            for (var i = 0; i < players.Count; i++)
            {
                var player = players[i];
                var score = RaceScoreCalculator.RoundRaceScore(player.Score ?? 0);
                var row = new StackLayout { Spacing = 2 };
                row.Children.Add(new Label
                {
                    Text = $"{Ordinal(i + 1)} place: Manikin {player.Name} ({player.DisplayName}), score {score}",
                    FontAttributes = RaceStyles.RacePlayerIdFontAttribe,
                    TextColor = Color.White,
                });
                if (!string.IsNullOrEmpty(player.HintText))
                {
                    row.Children.Add(new Label { Text = player.HintText, TextColor = Color.White });
                }

                _rows.Children.Add(row);
            }
        }

        private static string Ordinal(int place)
        {
            switch (place % 100 >= 11 && place % 100 <= 13 ? 0 : place % 10)
            {
                case 1: return place + "st";
                case 2: return place + "nd";
                case 3: return place + "rd";
                default: return place + "th";
            }
        }
    }
}
