/*
 * Mutable holder of two flags telling whether data is being posted to the cloud or re-sent.
 */
namespace QCPRClassroom.Utils
{
    public class SynchronizationStatuses
    {
        public bool IsPostingToCloud { get; set; }
        public bool IsReSendingData { get; set; }

        public SynchronizationStatuses()
        {

        }

    }
}
