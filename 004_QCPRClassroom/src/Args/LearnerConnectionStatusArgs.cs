/*
 * Event data for a learner connection state change, optionally carrying reconnect attempt counts
 * and their ratio.
 */
using System;
using QCPRClassroom.Enums;
using Xamarin.Forms.Internals;

namespace QCPRClassroom.Args
{
    [Preserve(AllMembers = true)]
    public class LearnerConnectionStatusArgs : EventArgs
    {
        public LearnerConnectionStatusArgs(LearnerConnectionStatus status)
        {
            Status = status;
        }

        public LearnerConnectionStatusArgs(LearnerConnectionStatus status, int attemptCount, int maxAttempt)
        {
            Status = status;
            AttemptCount = attemptCount;
            MaxAttempt = maxAttempt;
        }

        public LearnerConnectionStatus Status { get; set; }
        public int AttemptCount { get; set; }
        public int MaxAttempt { get; set; }
        /// <summary>
        /// Computed in float, so 2 of 4 attempts gives 0.5; with MaxAttempt 0, as the one-argument
        /// constructor leaves it, the division yields NaN or infinity rather than throwing.
        /// </summary>
        public float AttemptPrgress => (float)(AttemptCount) / (float)(MaxAttempt);
    }
}
