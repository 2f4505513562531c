/*
 * Hands out a new DataManager on each call. It uses the course-delivery scoring profile, and
 * group-level scoring switches to little-baby scoring once at least one little baby was used.
 */
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPRClassroom.Resolvers
{
    public class DataManagerResolver : IDataManagerResolver
    {
        public DataManager GetNew()
        {
            var scoringConfig = new ScoringConfig(ScoringAndFeedbackProfile.CourseDelivery)
            {
                UseLittleBabyScoringAtGroupLevelWhenAtLeastOneLittleBabyWasUsed = true
            };
            return new DataManager(scoringConfig);
        }
    }
}
