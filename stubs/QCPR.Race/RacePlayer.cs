// Stand-in for QCPR.Race: one manikin taking part in a race.
namespace QCPR.Race
{
    /// <summary>
    /// A manikin in a race: who it is, and once the race is over its score and hint.
    /// </summary>
    public class RacePlayer
    {
        /// <summary>Creates a player.</summary>
        /// <param name="deviceId">The manikin's Bluetooth id, as the app's scores name it.</param>
        /// <param name="name">The manikin's number, such as "07".</param>
        /// <param name="displayName">The manikin's device name.</param>
        /// <param name="shortName">The short name read out for the player.</param>
        public RacePlayer(string deviceId, string name, string displayName, string shortName)
        {
            DeviceId = deviceId;
            Name = name;
            DisplayName = displayName;
            ShortName = shortName;
        }

        /// <summary>The manikin's Bluetooth id.</summary>
        public string DeviceId { get; }

        /// <summary>The manikin's number, such as "07".</summary>
        public string Name { get; }

        /// <summary>The manikin's device name.</summary>
        public string DisplayName { get; }

        /// <summary>The short name.</summary>
        public string ShortName { get; }

        /// <summary>
        /// The player's average speed over the race, on the 0 to 100 scale of the live scores; null
        /// until the player has finished a race.
        /// </summary>
        public double? Score { get; set; }

        /// <summary>The hint shown with the player's result.</summary>
        public string HintText { get; set; }
    }
}
