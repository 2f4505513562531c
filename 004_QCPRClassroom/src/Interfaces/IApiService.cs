/*
 * Fetches course types and posts a scoring data set to a given backend URL, reporting the outcome
 * as a bool.
 */
using SharedAppWeb.DTOs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QCPRClassroom.Interfaces
{
    public interface IApiService
    {
        Task<IList<CourseTypeDTO>> GetCourseTypesAsync();
        Task<bool> PostAsync(QCPR.AdvertisedData.Scoring.Records.Dtos.ScoringDataSetDto dataSet, string backEndUrl);

    }
}
