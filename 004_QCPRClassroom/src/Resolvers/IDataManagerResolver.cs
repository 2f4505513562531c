/*
 * Produces a DataManager instance through its single GetNew method.
 */
using QCPR.AdvertisedData.Scoring;

namespace QCPRClassroom.Resolvers
{
    public interface IDataManagerResolver
    {
        DataManager GetNew();
    }
}
