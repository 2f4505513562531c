/*
 * Deep-copies a ScoringDataSetDto by a JSON round trip through JsonHelper. Only serialized members
 * carry over, and DateTime values come back converted to UTC.
 */
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Helpers;

namespace QCPRClassroom.Utils
{
    public static class DataSetExtensions
    {
        public static ScoringDataSetDto Clone(this ScoringDataSetDto dataSet)
        {
            return  JsonHelper.DeserializeObject<ScoringDataSetDto>(JsonHelper.SerializeObject(dataSet));
        }
    }
}
