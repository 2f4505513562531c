/*
 * Exposes the app's persisted settings through ISettingsService. Each property reads and writes
 * the matching static member of Settings.Settings, or DebugSettings for the simulator and debug
 * flags. The service holds no state of its own. Every instance therefore sees the same values, and
 * a change made here is visible to code that reads the statics directly. UsingChinaEndpoint has
 * only a getter and maps to OrganizationUsingChinaEndpoint.
 */
using QCPR.Common;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models;
using QCPRClassroom.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace QCPRClassroom.Services
{
    public class SettingsService : ISettingsService
    {

        public int ScoreThreshold
        {
            // AScanningViewModel reads Settings.Settings.ScoreThreshold directly when choosing
            // live feedback, so a value set here reaches it without going through this service.
            get => Settings.Settings.ScoreThreshold;
            set => Settings.Settings.ScoreThreshold = value;
        }

        public int SelectedSite
        {
            get => Settings.Settings.SelectedSite;
            set => Settings.Settings.SelectedSite = value;
        }

        public int SelectedOrganization
        {
            // RestRequestUrlResolver treats only a positive value as a selected organization. Zero
            // or a negative value sends URL resolution to the country lookup.
            get => Settings.Settings.SelectedOrganization;
            set => Settings.Settings.SelectedOrganization = value;
        }

        public OrganizationModel SelectedOrganizationModel
        {
            // When this is null while an organization is selected, the URL resolver falls back to
            // UsingChinaEndpoint to choose the server.
            get => Settings.Settings.SelectedOrganizationModel;
            set => Settings.Settings.SelectedOrganizationModel = value;
        }

        public bool OriginatesFromCourseDeliveryPlatform
        {
            get => Settings.Settings.OriginatesFromCourseDeliveryPlatform;
            set => Settings.Settings.OriginatesFromCourseDeliveryPlatform = value;
        }

        public AppType OriginatesFromCourseDeliveryPlatformAppType
        {
            get => Settings.Settings.OriginatesFromCourseDeliveryPlatformAppType;
            set => Settings.Settings.OriginatesFromCourseDeliveryPlatformAppType = value;
        }

        public bool OriginatesFromCourseDeliveryPlatformNavigateToRace
        {
            get => Settings.Settings.OriginatesFromCourseDeliveryPlatformNavigateToRace;
            set => Settings.Settings.OriginatesFromCourseDeliveryPlatformNavigateToRace = value;
        }

        public bool RunSimulator
        {
            // Both debug flags are kept in DebugSettings, not Settings.Settings. IsDebugMode is
            // passed to SetLiveFeedback on every feedback refresh.
            get => DebugSettings.RunSimulator;
            set => DebugSettings.RunSimulator = value;
        }

        public bool IsDebugMode
        {
            get => DebugSettings.IsDebugMode;
            set => DebugSettings.IsDebugMode = value;
        }

        /// <summary>
        /// Read-only here, so it can't be changed through this service.
        /// </summary>
        public bool UsingChinaEndpoint => Settings.Settings.OrganizationUsingChinaEndpoint;

        public string OverriddenBackendUrl
        {
            // Any non-blank value takes priority over organization and country in
            // RestRequestUrlResolver, and the entity is appended to it with no endpoint suffix.
            get => Settings.Settings.OverriddenBackendUrl;
            set => Settings.Settings.OverriddenBackendUrl = value;
        }

        public ObservableCollection<IList> AllCourseTypes
        {
            get => Settings.Settings.AllCourseTypes;
            set => Settings.Settings.AllCourseTypes = value;
        }

        public DateTime LastCourseTypeCheck
        {
            get => Settings.Settings.LastCourseTypeCheck;
            set => Settings.Settings.LastCourseTypeCheck = value;

        }

        public int NumberOfLearners
        {
            // SelectedGroupService reads this as the group count. It treats 0 as one group, clears
            // the selection at exactly 1, and allows group C only at 3.
            get => Settings.Settings.NumberOfLearners;
            set => Settings.Settings.NumberOfLearners = value;
        }

        public bool InstructorModeSelected
        {
            get => Settings.Settings.InstructorModeSelected;
            set => Settings.Settings.InstructorModeSelected = value;
        }

        public bool ShowOnBoarding
        {
            get => Settings.Settings.ShowOnBoarding;
            set => Settings.Settings.ShowOnBoarding = value;
        }

        public int NumberOfManikins
        {
            get => Settings.Settings.NumberOfManikins;
            set => Settings.Settings.NumberOfManikins = value;
        }

        public bool IsVoiceOverRunning
        {
            get => Settings.Settings.IsVoiceOverRunning;
            set => Settings.Settings.IsVoiceOverRunning = value;
        }

        public string Region
        {
            get => Settings.Settings.Region;
            set => Settings.Settings.Region = value;
        }
    }
}
