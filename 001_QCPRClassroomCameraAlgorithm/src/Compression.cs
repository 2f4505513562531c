/*
 * Immutable record of one reported compression rate, with session id, sequence number and elapsed
 * milliseconds. Only Rate can be changed after construction. Pd is fixed at 1 and the other
 * measurement fields at 0.
 */
namespace QCPRClassroom.CameraAlgorithm
{
    public class Compression
    {
        public int SessionId { get; }
        public short Pd { get; }
        public short Rd { get; }
        public short S2pt { get; }
        public short P2et { get; }
        public int Pp2pt { get; }
        public short Rate { get; set; }
        public int Sequence { get; }
        public int Mse { get; }
        public bool LowNoise { get; }
        public Compression(short rate, int currentSessionId, int sequenceNumber, int milliSecondsElapses, bool lowNoise)
        {
            this.Rate = rate;
            this.SessionId = currentSessionId;
            this.Mse = milliSecondsElapses;
            this.Sequence = sequenceNumber;
            this.P2et = 0;
            this.Pd = 1;
            this.Rd = 0;
            this.S2pt = 0;
            this.Pp2pt = 0;
            this.LowNoise = lowNoise;

            // A zero or negative rate always clears LowNoise, whatever the caller passed.
            if (rate <= 0)
            {
                this.LowNoise = false;
            }
        }

    }
}
