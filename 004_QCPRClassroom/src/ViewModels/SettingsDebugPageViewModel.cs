/*
 * Backs a diagnostics screen for inspecting and overriding where the app sends data. The
 * constructor starts a location lookup without awaiting it. When that lookup finishes, it fills
 * the backend URL, the coordinates and the China flag. The debug and simulator toggles are read
 * straight from DebugSettings. The preset buttons only rewrite the editable URL, and SaveCommand
 * is the step that stores it as the overridden backend. Other commands switch the virtual
 * classroom environment, clear stored settings, open a map and start a live-feedback class to get
 * a class code.
 */
using Prism.Commands;
using Prism.Navigation;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Models;
using QCPRClassroom.Services;
using QCPRClassroom.Settings;
using QCPRClassroom.VirtualClassroom;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Zalrevel.PCL.Common.Helpers;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QCPRClassroom.ViewModels
{
    public class SettingsDebugPageViewModel : ViewModelBase
    {
        private readonly IExternalOpener _externalOpener;
        private readonly IGeolocationService _geoLocationService;
        private readonly IPopupService _popupService;

        private readonly ISettingsService _settingsService;

        private static ISettings AppSettings => CrossSettings.Current;

        private string _apiUrlProperty;
        private string _virtualClassroomApiUrl = Settings.Settings.VirtualClassroomEnvironmentsUrl;
        private bool _virtualClassroomCustomUrl;
        private string _latitudeProperty;
        private string _longitudeProperty;
        /// <summary>
        /// Captured once when the page model is built; it changes afterwards only when
        /// CreateClassIndividualFeedback succeeds.
        /// </summary>
        private string _classCode = LiveFeedbackService.ClassroomId;
        private bool _debugIsToggledProperty;
        private bool _simulatorModeToggledProperty;
        private bool _chinaEndIsToggledPropery;
        private string _endpointUsedToSendData;

        public SettingsDebugPageViewModel(INavigationService navigationService,
            ISettingsService settingsService,
            IPageDialogService dialogService,
            IRestRequestUrlResolver restRequestUrlResolver,
            IGeolocationService geoLocationService,
            IExternalOpener externalOpener,
            IPopupService popupService,
            IAnalyticsService analyticsService) : base(navigationService, dialogService, analyticsService)
        {
            _externalOpener = externalOpener;
            _geoLocationService = geoLocationService;
            _popupService = popupService;
            _settingsService = settingsService;

            // Not awaited, so the constructor returns while the lookup runs. ApiUrlProperty, the
            // coordinates and the China flag stay unset until it completes and then reach the view
            // through change notifications.
            SetUrlOnLocation(restRequestUrlResolver);
            // Assigning through these properties writes the same values back into DebugSettings,
            // because both setters store the value before notifying.
            DebugIsToggledProperty = DebugSettings.IsDebugMode;
            SimulatorModeToggledProperty = DebugSettings.RunSimulator;
            // Read only here; SaveCommand changes the stored override but does not refresh this
            // value.
            EndpointUsedToSendData = _settingsService.OverriddenBackendUrl;
        }

        /// <summary>
        /// Gets a location first, then the URL the resolver returns for an empty argument.
        /// Coordinates are shown only when a fix exists. The China flag is on if the settings
        /// service reports the China endpoint or the URL contains the China server constant. Any
        /// exception here lands in the catch, which is logged as LOC_011; this includes one from
        /// either await or from a null URL reaching Contains. Properties after the failing step
        /// stay unset.
        /// </summary>
        private async Task SetUrlOnLocation(IRestRequestUrlResolver restRequestUrlResolver)
        {
            try
            {
                IsBusy = true;
                await _geoLocationService.GetLocationAsync();
                ApiUrlProperty = await restRequestUrlResolver.GetBackendUrl(string.Empty);
                if (_geoLocationService.LastKnownLocation is not null)
                {
                    LatitudeProperty = _geoLocationService.LastKnownLocation.Latitude.ToString();
                    LongitudeProperty = _geoLocationService.LastKnownLocation.Longitude.ToString();
                }
                ChinaEndIsToggledPropery = _settingsService.UsingChinaEndpoint || ApiUrlProperty.Contains(ApiConstants.ApiServerChina);
                IsBusy = false;
            }
            catch (Exception exception)
            {
                // IsBusy must be cleared on this path too, or the busy state would remain set
                // after a failed lookup.
                IsBusy = false;
                Log.Error("Set api uri based on location", exception, "LOC_011", Log.NoneDictionary);
            }
        }

        public DelegateCommand BackCommand => new(async () => { await NavigationService.GoBackAsync(); });

        /// <summary>
        /// Stores whatever is in the URL field, whether typed or filled by a preset button; nothing
        /// is stored until this runs.
        /// </summary>
        public DelegateCommand SaveCommand => new(() => { _settingsService.OverriddenBackendUrl = ApiUrlProperty; });

        /// <summary>
        /// Each preset joins a server constant with the shared endpoint suffix and only updates the
        /// field.
        /// </summary>
        public DelegateCommand EuropeButtonCommand => new(() => { ApiUrlProperty = ApiConstants.ApiServerDefault + ApiConstants.ApiEndpointSuffix; });

        public DelegateCommand ChinaButtonCommand => new(() => { ApiUrlProperty = ApiConstants.ApiServerChina + ApiConstants.ApiEndpointSuffix; });

        public DelegateCommand DevButtonCommand => new(() => { ApiUrlProperty = ApiConstants.ApiServerLocalDevelopment + ApiConstants.ApiEndpointSuffix; });

        /// <summary>
        /// Clears the whole Plugin.Settings store, not only the values on this page; the bound
        /// properties keep their current text.
        /// </summary>
        public DelegateCommand ClearButtonCommand => new(() => { AppSettings.Clear(); });

        public DelegateCommand DebugToogledCommand => new(() => { DebugSettings.IsDebugMode = DebugIsToggledProperty; });

        public DelegateCommand SimulatorModeToogledCommand => new(() => { DebugSettings.RunSimulator = SimulatorModeToggledProperty; });

        public DelegateCommand CongratulationCommand => new(() => { CongratulationButtonPressed?.Invoke(this, EventArgs.Empty); });

        /// <summary>
        /// Does nothing when there is no location fix, for example before SetUrlOnLocation finishes
        /// or after it failed.
        /// </summary>
        public DelegateCommand OpenMapCommand => new(() => { if (_geoLocationService.LastKnownLocation is not null) { _externalOpener.NavigateToMap(_geoLocationService.LastKnownLocation.Latitude, _geoLocationService.LastKnownLocation.Longitude); } });

        public event EventHandler CongratulationButtonPressed;

        public string ApiUrlProperty { get => _apiUrlProperty; set => SetProperty(ref _apiUrlProperty, value); }

        public string VirtualClassroomApiUrl { get => _virtualClassroomApiUrl; set => SetProperty(ref _virtualClassroomApiUrl, value); }

        public bool VirtualClassroomCustomUrl { get => _virtualClassroomCustomUrl; set => SetProperty(ref _virtualClassroomCustomUrl, value); }

        public string LatitudeProperty { get => _latitudeProperty; set => SetProperty(ref _latitudeProperty, value); }

        public string LongitudeProperty { get => _longitudeProperty; set => SetProperty(ref _longitudeProperty, value); }

        /// <summary>
        /// Writes DebugSettings before raising the change, so the stored flag follows the switch
        /// even without DebugToogledCommand.
        /// </summary>
        public bool DebugIsToggledProperty { get => _debugIsToggledProperty; set { DebugSettings.IsDebugMode = value; SetProperty(ref _debugIsToggledProperty, value); } }

        public bool SimulatorModeToggledProperty { get => _simulatorModeToggledProperty; set { DebugSettings.RunSimulator = value; SetProperty(ref _simulatorModeToggledProperty, value); } }

        public bool ChinaEndIsToggledPropery { get => _chinaEndIsToggledPropery; set => SetProperty(ref _chinaEndIsToggledPropery, value); }

        public string EndpointUsedToSendData { get => _endpointUsedToSendData; set => SetProperty(ref _endpointUsedToSendData, value); }

        /// <summary>
        /// Expects the parameter to be the name of a VirtualClassroomEnvironments member; the cast
        /// or Enum.Parse throws for anything else. Stores the enum and its resolved URL, allows URL
        /// editing only for Local, and mirrors the stored URL into the bound field.
        /// </summary>
        public ICommand VirtualClassroomEnvironmentCommand => new Command((a) =>
                    {
                        var selected = (VirtualClassroom.VirtualClassroomEnvironments)Enum.Parse(typeof(VirtualClassroom.VirtualClassroomEnvironments), (string)a);
                        Settings.Settings.VirtualClassroomEnvironments = selected;
                        Settings.Settings.VirtualClassroomEnvironmentsUrl = EnvironmentsToUrlResolver.ResolveEnvironmentsToUrl(selected);

                        VirtualClassroomCustomUrl = selected == VirtualClassroom.VirtualClassroomEnvironments.Local;

                        VirtualClassroomApiUrl = Settings.Settings.VirtualClassroomEnvironmentsUrl;
                        NotifyPropertyChanged(nameof(VirtualClassroomApiUrl));
                    });
        /// <summary>
        /// Writes the edited field back as the environment URL, which is how a custom Local address
        /// is kept; the selected environment is left as it is.
        /// </summary>
        public ICommand VirtualClassroomLocalEnvironmentSaveCommand => new Command(a =>
                    {
                        Settings.Settings.VirtualClassroomEnvironmentsUrl = VirtualClassroomApiUrl;
                    });

        public string ClassCode { get => _classCode; set => SetProperty(ref _classCode, value); }

        /// <summary>
        /// Connects to live feedback, then reads the class id available after the connection. On
        /// failure the error is logged as SDPVM01 and ClassCode keeps its previous value.
        /// </summary>
        public DelegateCommand CreateClassIndividualFeedback => new(async () =>
        {
            try
            {
                await LiveFeedbackService.ConnectToLiveFeedback();
                ClassCode = LiveFeedbackService.ClassroomId;
            }
            catch (Exception e)
            {
                Log.Error("Error when creating class individual feedback", e, "SDPVM01", Log.NoneDictionary);
            }
        });
    }
}
