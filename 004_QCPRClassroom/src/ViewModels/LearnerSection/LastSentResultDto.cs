/*
 * Holds a last sent CPR score, its biggest flaw and an optional hint as settable properties.
 */
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPRClassroom.ViewModels.LearnerSection
{
    public class LastSentResultDto
    {
        public int LastSentResult { get; set; }
        public HintOfImprovement LastSentBiggestFlaw { get; set; }
        public HintOfImprovement? _lastSentHint { get; set; }
    }
}
