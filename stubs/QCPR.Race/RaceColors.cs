// Stand-in for QCPR.Race: which coloured ambulance a player drives.
namespace QCPR.Race
{
    /// <summary>
    /// The six ambulance colours, handed out by manikin number: 1 red, 2 blue, 3 green, 4 orange,
    /// 5 purple, 6 pink, then again from red for 7 to 12.
    /// </summary>
    public static class RaceColors
    {
        private static readonly string[] ImageNames =
        {
            "RedPlayer", "BluePlayer", "GreenPlayer", "OrangePlayer", "PurplePlayer", "PinkPlayer",
        };

        /// <summary>
        /// The image of the player's ambulance, such as "RedPlayer"; the colour is the name less "Player".
        /// A name that is not a number counts as manikin 1.
        /// </summary>
        public static string GetImageName(RacePlayer player)
        {
            var number = int.TryParse(player.Name, out var parsed) && parsed > 0 ? parsed : 1;
            return ImageNames[(number - 1) % ImageNames.Length];
        }
    }
}
