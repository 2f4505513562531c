/*
 * Holds one manikin recording's result figures with its sub-session, sensor id and battery level.
 */
namespace SharedAppWeb.DTOs
{
    public class RecordingDTO : ResultBaseDTO
    {
        public long RecordingId { get; set; }
        public long SubSessionId { get; set; }
        public string ManikinSensorUid { get; set; }
        public int BatteryLevel { get; set; }
    }
}
