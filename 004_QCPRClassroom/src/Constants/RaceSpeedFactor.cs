/*
 * Integer speed multipliers named Normal, 1, and Debug, 20.
 */
namespace QCPRClassroom.Constants
{
    public class RaceSpeedFactor
    {
        public const int Normal = 1;
        public const int Debug = 20;
    }
}
