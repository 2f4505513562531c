/*
 * App settings as read-write properties: scoring threshold, site and organization, learner and
 * manikin counts, origin from the course delivery platform, debug and simulator switches, backend
 * selection, cached course types, onboarding and mode flags, and region. UsingChinaEndpoint has
 * only a getter, so callers cannot set it through this interface.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using QCPR.Common;
using QCPRClassroom.Constants;
using QCPRClassroom.Models;
using QCPRClassroom.Settings;
using Xamarin.Forms.Internals;

namespace QCPRClassroom.Interfaces
{
    [Preserve(AllMembers = true)]
    public interface ISettingsService
    {
        int ScoreThreshold { get; set; }
        int SelectedSite { get; set; }
        int SelectedOrganization { get; set; }
        OrganizationModel SelectedOrganizationModel { get; set; }
        int NumberOfLearners { get; set; }
        bool OriginatesFromCourseDeliveryPlatform { get; set; }
        AppType OriginatesFromCourseDeliveryPlatformAppType { get; set; }
        bool OriginatesFromCourseDeliveryPlatformNavigateToRace { get; set; }
        bool RunSimulator { get; set; }
        bool IsDebugMode { get; set; }
        bool UsingChinaEndpoint { get; }
        string OverriddenBackendUrl { get; set; }
        DateTime LastCourseTypeCheck { get; set; }
        ObservableCollection<IList> AllCourseTypes { get; set; }
        bool InstructorModeSelected { get; set; }
        bool ShowOnBoarding { get; set; }
        int NumberOfManikins { get; set; }
        bool IsVoiceOverRunning { get; set; }
        string Region { get; set; }
    }
}
