/*
 * Stores one manikin recording's result figures with its sub-session id, sensor id and battery
 * level.
 */
namespace SharedAppWeb.DbModels
{
    public class Recording : ResultBase
    {
        public long RecordingId { get; set; }
        public long SubSessionId { get; set; }
        public string ManikinSensorUid { get; set; }
        public int BatteryLevel { get; set; }
    }
}
