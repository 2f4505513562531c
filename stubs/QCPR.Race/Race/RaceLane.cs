// Stand-in for QCPR.Race: one player's lane on the race page.
using Prism.Mvvm;
using Xamarin.Forms;

namespace QCPR.Race.Race
{
    /// <summary>
    /// A player's progress: the latest score is the speed, and the distance grows by speed times
    /// time until it reaches the finish line.
    /// </summary>
    internal sealed class RaceLane : BindableBase
    {
        private double _lastUpdate;
        private string _progressText = "Ready";

        public RaceLane(RacePlayer player)
        {
            Player = player;
            var ambulance = RaceColors.GetImageName(player).Replace("Player", "").ToLowerInvariant();
            NameText = $"Manikin {player.Name} ({player.DisplayName}), {ambulance} ambulance";
        }

        public RacePlayer Player { get; }

        /// <summary>The latest live score.</summary>
        public int Speed { get; private set; }

        /// <summary>Score-seconds covered since "Go".</summary>
        public double Distance { get; private set; }

        /// <summary>Seconds from "Go" to the finish line; null until crossed.</summary>
        public double? FinishSeconds { get; private set; }

        /// <summary>1 for the first to finish, and so on; 0 until crossed.</summary>
        public int Place { get; set; }

        public string NameText { get; }

        public FontAttributes NameFontAttributes => RaceStyles.RacePlayerIdFontAttribe;

        public string ProgressText
        {
            get => _progressText;
            private set => SetProperty(ref _progressText, value);
        }

        /// <summary>Sets the lane back to the start line.</summary>
        public void Reset()
        {
            Speed = 0;
            Distance = 0;
            FinishSeconds = null;
            Place = 0;
            _lastUpdate = 0;
            ProgressText = "On the start line";
        }

        /// <summary>Moves on at the present speed up to <paramref name="now" /> (seconds since "Go"); returns whether the lane has just crossed the finish line.</summary>
        public bool Advance(double now, double finishLine)
        {
            if (FinishSeconds.HasValue || now <= _lastUpdate)
            {
                return false;
            }

            var distance = Distance + Speed * (now - _lastUpdate);
            if (distance >= finishLine)
            {
                // The moment the line was crossed, within this step.
                FinishSeconds = _lastUpdate + (finishLine - Distance) / Speed;
                distance = finishLine;
            }

            Distance = distance;
            _lastUpdate = now;
            return FinishSeconds.HasValue;
        }

        /// <summary>Takes a new live score as the speed from <paramref name="now" /> on.</summary>
        public void SetSpeed(int score, double now, double finishLine)
        {
            Advance(now, finishLine);
            Speed = score;
        }

        /// <summary>The average speed from "Go" to the finish line, or to <paramref name="end" /> when not finished.</summary>
        public double AverageSpeed(double end)
        {
            var seconds = FinishSeconds ?? end;
            return seconds > 0 ? Distance / seconds : 0;
        }

        public void ShowProgress(double finishLine)
        {
            ProgressText = FinishSeconds.HasValue
                ? $"Finished in place {Place}"
                : $"Speed {Speed}, {(int)(100 * Distance / finishLine)}% of the way";
        }
    }
}
