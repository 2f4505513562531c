/*
 * Extends ViewModelBase with popup, geolocation and learner services. It adds a helper that logs
 * an error and shows it in a popup, a learner location lookup, and factory methods for request
 * data objects. Each factory reads the classroom and learner ids from the learner service at call
 * time, so the objects carry whatever ids the service holds at that moment.
 */
using Zalrevel.PCL.Common.Helpers;
using Plugin.Settings.Abstractions;
using Prism.Navigation;
using Prism.Services;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models;
using QCPRClassroom.Models.SignalrData;
using System;
using System.Threading.Tasks;

namespace QCPRClassroom.ViewModels
{
    public class ViewModelExtended : ViewModelBase
    {
        /// <summary>
        /// Popup service handed in through the constructor; LogErrorAndShowDialog uses it to show
        /// errors.
        /// </summary>
        protected readonly IPopupService ajx;
        private readonly IGeolocationService _geoLocationService;
        private ILearnerService _learnerService;

        public LearnerLocationData LearnerLocation { get; set; }

        public ViewModelExtended(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService, IPopupService popupService, IGeolocationService geolocationService, ILearnerService learnerService) : base(navigationService, dialogService, analyticsService)
        {
            ajx = popupService;
            _geoLocationService = geolocationService;
            _learnerService = learnerService;
        }

        protected void LogErrorAndShowDialog(string message, string errorCode, Exception ex)
        {
            Log.Error(message, ex, errorCode);
            // The popup call is not awaited, so this method returns without waiting for the popup.
            ajx.ShowErrorPopupAsync(message, errorCode);
        }

        public async Task SetLearnerLocation()
        {
            try
            {
                // On failure the error is logged and LearnerLocation keeps its previous value,
                // which is null if no lookup has succeeded.
                LearnerLocation = await _geoLocationService.GetLearnerLocation();
            }
            catch (Exception e)
            {
                Log.Error("Error while getting learner device location.", e, "learner_location_exception");
            }
        }

        public LearnerClassroomStatusData GetClassroomStatusApiData()
        {
            // Classroom status needs only the classroom id; the other factories add the learner id
            // and their own value.
            return new LearnerClassroomStatusData()
            {
                ClassroomId = _learnerService.ClassroomId
            };
        }

        public LearnerDeviceTypeData GetDeviceTypeApiData(Enums.DeviceType deviceType)
        {
            return new LearnerDeviceTypeData()
            {
                ClassroomId = _learnerService.ClassroomId,
                LearnerId = _learnerService.LearnerId,
                TypeOfDevice = deviceType
            };
        }

        public LearnerHintOfImprovementData GetHintOfImprovementApiData(HintOfImprovement hintOfImprovement)
        {
            return new LearnerHintOfImprovementData()
            {
                ClassroomId = _learnerService.ClassroomId,
                LearnerId = _learnerService.LearnerId,
                Hint = hintOfImprovement
            };
        }

        public LearnerLeaveClassData GetLeaveClassApiData()
        {
            return new LearnerLeaveClassData()
            {
                ClassroomId = _learnerService.ClassroomId,
                LearnerId = _learnerService.LearnerId
            };
        }

        public LearnerNickNameData GetNickNameApiData(string nickName)
        {
            return new LearnerNickNameData()
            {
                ClassroomId = _learnerService.ClassroomId,
                LearnerId = _learnerService.LearnerId,
                NickName = nickName
            };
        }
    }
}
