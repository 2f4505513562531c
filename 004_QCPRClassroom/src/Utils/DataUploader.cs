/*
 * Uploads a scoring data set to the backend "sessions" endpoint at most once. A data set that
 * already has a SynchronizedDate is skipped, as is any attempt while offline. A shared
 * SynchronizationStatuses object shows IsPostingToCloud while an attempt runs.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using QCPRClassroom.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models;
using Plugin.Connectivity;

namespace QCPRClassroom.Utils
{
    public class DataUploader : IDataUploader
    {
        private SynchronizationStatuses _synchronizationStatuses;
        private readonly IRestRequestUrlResolver _restRequestUrlResolver;
        private readonly IApiService _apiService;

        public DataUploader(SynchronizationStatuses status,
            IRestRequestUrlResolver restRequestResolver,
            IApiService apiService)
        {
            _synchronizationStatuses = status;
            _restRequestUrlResolver = restRequestResolver;
            _apiService = apiService;
        }

        public async Task<bool> UploadClassroomDataSet(SyncedScoringDataSetDto classRoomDataSet)
        {
            var result = await PostSession(classRoomDataSet);
            
            // Stamping the date on success is what makes later calls skip this data set.
            if (result)
                classRoomDataSet.SynchronizedDate = DateTime.UtcNow;

            return result;
        }

        private async Task<bool> PostSession(SyncedScoringDataSetDto dataSet)
        {
            _synchronizationStatuses.IsPostingToCloud = true;
            var httpStatus = false;
            // Skipped sets still raise and clear the flag, and they return false.
            if (!dataSet.SynchronizedDate.HasValue && CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    var backendUrl = await _restRequestUrlResolver.GetBackendUrl("sessions");
                    // Only the inner ScoringDataSetDto is posted. Any exception from the URL
                    // lookup or the post leaves httpStatus false.
                    httpStatus = await _apiService.PostAsync(dataSet.ScoringDataSetDto, backendUrl);
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            _synchronizationStatuses.IsPostingToCloud = false;
            return httpStatus;
        }
    }
}
