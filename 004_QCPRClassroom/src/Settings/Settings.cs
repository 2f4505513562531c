/*
 * Central app settings store. Most properties read and write the settings plugin under their own
 * property name, falling back to AppConstants defaults when nothing is saved. Objects and lists
 * are kept as JSON strings through JsonHelper. The course-delivery flags, the virtual classroom
 * environment and URL, and the session id are plain static properties that last only for the
 * running process. The first access to any member runs the static initializers, which query the
 * platform release-status service, so that service must be registered before Settings is touched.
 */
using System;
using System.Collections.ObjectModel;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.Common;
using QCPR.PCL.LiveFeedbackSolution;
using QCPRClassroom.Constants;
using QCPRClassroom.Helpers;
using QCPRClassroom.Models;
using QCPRClassroom.VirtualClassroom;
using Plugin.Settings.Abstractions;

namespace QCPRClassroom.Settings
{
    public static class Settings
    {
        /// <summary>
        /// Keys are built with nameof, so renaming a property changes its key and loses values
        /// saved under the old name.
        /// </summary>
        private static ISettings AppSettings => Plugin.Settings.CrossSettings.Current;

        public static string LastPrivacyPolicyVersionShown
        {
            get => AppSettings.GetValueOrDefault(nameof(LastPrivacyPolicyVersionShown), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(LastPrivacyPolicyVersionShown), value);
        }

        public static bool IsVoiceOverRunning
        {
            get => AppSettings.GetValueOrDefault(nameof(IsVoiceOverRunning), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsVoiceOverRunning), value);
        }

        public static int ScoreThreshold
        {
            get => AppSettings.GetValueOrDefault(nameof(ScoreThreshold), AppConstants.SettingsIntDefault);
            set => AppSettings.AddOrUpdateValue(nameof(ScoreThreshold), value);
        }

        public static int NumberOfLearners
        {
            get => AppSettings.GetValueOrDefault(nameof(NumberOfLearners), AppConstants.SettingsLeaernerDefault);
            set => AppSettings.AddOrUpdateValue(nameof(NumberOfLearners), value);
        }

        public static bool IsClassInProgress
        {
            get => AppSettings.GetValueOrDefault(nameof(IsClassInProgress), AppConstants.DefaultClassInProgress);
            set => AppSettings.AddOrUpdateValue(nameof(IsClassInProgress), value);
        }

        public static int SelectedSite
        {
            get => AppSettings.GetValueOrDefault(nameof(SelectedSite), AppConstants.GuestSiteDefault);
            set => AppSettings.AddOrUpdateValue(nameof(SelectedSite), value);
        }

        public static int SelectedOrganization
        {
            get => AppSettings.GetValueOrDefault(nameof(SelectedOrganization), AppConstants.GuestOrganizationDefault);
            set => AppSettings.AddOrUpdateValue(nameof(SelectedOrganization), value);
        }

        public static OrganizationModel SelectedOrganizationModel
        {
            get
            {
                // A missing value yields null instead of being passed to the deserializer.
                var serializedString = AppSettings.GetValueOrDefault(nameof(SelectedOrganizationModel), null);
                return serializedString == null ? (OrganizationModel) null : JsonHelper.DeserializeObject<OrganizationModel>(serializedString);
            }
            set => AppSettings.AddOrUpdateValue(nameof(SelectedOrganizationModel),
                JsonHelper.SerializeObject(value));
        }

        public static bool InstructorModeSelected
        {
            get => AppSettings.GetValueOrDefault(nameof(InstructorModeSelected),
            AppConstants.DefaultInstructorMode);
            set => AppSettings.AddOrUpdateValue(nameof(InstructorModeSelected), value);
        }

        public static bool ShowOnBoarding
        {
            get => AppSettings.GetValueOrDefault(nameof(ShowOnBoarding), AppConstants.DefaultShowOnBoarding);
            set => AppSettings.AddOrUpdateValue(nameof(ShowOnBoarding), value);
        }

        public static string Region
        {
            get => AppSettings.GetValueOrDefault(nameof(Region), AppConstants.DefaultRegion);
            set => AppSettings.AddOrUpdateValue(nameof(Region), value);
        }

        public static int ClassGroup
        {
            get => AppSettings.GetValueOrDefault(nameof(ClassGroup), AppConstants.GridGroupSelectionDefault);
            set => AppSettings.AddOrUpdateValue(nameof(ClassGroup), value);
        }

        /// <summary>
        /// This manikin count is persisted and defaults to 0. It is separate from the in-memory
        /// ClassroomGridSettings.NumberOfManikins, and writing one does not update the other.
        /// </summary>
        public static int NumberOfManikins
        {
            get => AppSettings.GetValueOrDefault(nameof(NumberOfManikins), 0);
            set => AppSettings.AddOrUpdateValue(nameof(NumberOfManikins), value);
        }

        public static bool CanGoForward
        {
            get => AppSettings.GetValueOrDefault(nameof(CanGoForward), AppConstants.DefaultCanGoForward);
            set => AppSettings.AddOrUpdateValue(nameof(CanGoForward), value);
        }

        public static bool OrganizationUsingChinaEndpoint
        {
            get => AppSettings.GetValueOrDefault(nameof(OrganizationUsingChinaEndpoint), false);
            set => AppSettings.AddOrUpdateValue(nameof(OrganizationUsingChinaEndpoint), value);
        }

        /// <summary>
        /// These course-delivery values are not persisted. They return to their type defaults
        /// (false, or the enum's zero value) on every start.
        /// </summary>
        public static bool EndSessionFromCourseDelivery { get; set; }

        public static SessionType OriginatesFromCourseDeliverySessionType { get; set; }

        public static bool OriginatesFromCourseDeliveryPlatform { get; set; }

        public static AppType OriginatesFromCourseDeliveryPlatformAppType { get; set; }

        public static bool OriginatesFromCourseDeliveryPlatformNavigateToRace { get; set; }

        public static string OverriddenBackendUrl
        {
            get => AppSettings.GetValueOrDefault(nameof(OverriddenBackendUrl), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(OverriddenBackendUrl), value);
        }
        
        /// <summary>
        /// Every read deserializes the saved JSON into a new collection, so changes to the returned
        /// collection are kept only after it is assigned back. When nothing is saved, "[]" yields
        /// an empty collection.
        /// </summary>
        public static ObservableCollection<System.Collections.IList> AllCourseTypes
        {
            get => JsonHelper.DeserializeObject<ObservableCollection<System.Collections.IList>>(AppSettings.GetValueOrDefault(nameof(AllCourseTypes), "[]"));
            set => AppSettings.AddOrUpdateValue(nameof(AllCourseTypes), JsonHelper.SerializeObject(value));
        }

        public static DateTime LastCourseTypeCheck
        {
            // DateTime.MinValue means no course type check has been saved yet.
            get => AppSettings.GetValueOrDefault(nameof(LastCourseTypeCheck), DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(nameof(LastCourseTypeCheck), value);
        }


        /// <summary>
        /// Set once when the class is first used. GetDefaultVirtualClassroomEnvironments is called
        /// here and again for the URL below, so the release-status service is queried twice.
        /// </summary>
        public static VirtualClassroomEnvironments VirtualClassroomEnvironments { get; set; } = DefaultEnvironment
            .GetDefaultVirtualClassroomEnvironments().Item1;

        /// <summary>
        /// This URL is held separately from VirtualClassroomEnvironments. Assigning one does not
        /// recompute the other, so both need updating when the environment changes.
        /// </summary>
        public static string VirtualClassroomEnvironmentsUrl { get; set; } = EnvironmentsToUrlResolver
            .ResolveEnvironmentsToUrl(DefaultEnvironment.GetDefaultVirtualClassroomEnvironments().Item1);
        /// <summary>
        /// Generated once per process at class initialization, so the id stays the same for the
        /// whole run unless it is reassigned.
        /// </summary>
        public static string SessionId { get; set; } = LiveFeedbackIdGenerator.GenerateSessionId();
    }
}
