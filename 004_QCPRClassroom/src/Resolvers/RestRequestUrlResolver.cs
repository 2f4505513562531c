/*
 * Builds backend request URLs by appending an entity path to a base address chosen in a fixed
 * priority order. First comes a manually overridden URL from settings, then the selected
 * organization's China or default server, then a server picked from the device's country code.
 * Only the last step awaits the geolocation service; the earlier ones read settings synchronously.
 * Organization and country paths insert ApiEndpointSuffix between server and entity, while the
 * override is concatenated with the entity as it stands.
 */
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Constants;
using QCPRClassroom.Interfaces;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;

namespace QCPRClassroom.Resolvers
{
    public class RestRequestUrlResolver : IRestRequestUrlResolver
    {
        private IGeolocationService _geoLocationService;
        private ISettingsService _settingsService;

        public RestRequestUrlResolver(IGeolocationService geoLocationService, ISettingsService settingsService)
        {
            _geoLocationService = geoLocationService;
            _settingsService = settingsService;
        }

        public async Task<string> GetBackendUrl(string entity)
        {

            // A non-blank override beats every other rule and gets no suffix, so it must already
            // end in the full API path the entity is appended to.
            if (!string.IsNullOrWhiteSpace(_settingsService.OverriddenBackendUrl))
            {
                Log.Debug($"Using manually specified url {_settingsService.OverriddenBackendUrl}", nameof(GetBackendUrl));
                return _settingsService.OverriddenBackendUrl + entity;
            }

            // An organization counts as selected only when its id is positive. With a model, its
            // useChinaEndpoint flag picks the server; without one, the stored UsingChinaEndpoint
            // flag can still force China. When neither gives a URL, control falls through to the
            // country lookup.
            if (_settingsService.SelectedOrganization > 0)
            {
                if (_settingsService.SelectedOrganizationModel != null)
                {
                    var url = _settingsService.SelectedOrganizationModel.useChinaEndpoint ? ApiConstants.ApiServerChina : ApiConstants.ApiServerDefault;
                    Log.Debug($"Organization is selected. Using  {url}", nameof(GetBackendUrl));
                    return url + ApiConstants.ApiEndpointSuffix + entity;
                }
                else if (_settingsService.UsingChinaEndpoint)
                {
                    Log.Debug($"Using China url since organization dictates it", nameof(GetBackendUrl));
                    return ApiConstants.ApiServerChina + ApiConstants.ApiEndpointSuffix + entity;
                }
            }

            // Reached with no override and with no selected organization, or with one that has no
            // model and no China flag.
            var countryCode = await _geoLocationService.GetCountryCodeFromGpsOrLocale();
            return GetBackendUrlFromCountryCode(countryCode, entity);
        }

        /// <summary>
        /// Can be called directly with a known country code, skipping the override and organization
        /// checks.
        /// </summary>
        public string GetBackendUrlFromCountryCode(string countryCode, string entity)
        {
            return GetBaseUrlFromCountryCode(countryCode) + ApiConstants.ApiEndpointSuffix + entity;
        }

        private string GetBaseUrlFromCountryCode(string countryCode)
        {

            Log.Debug($"Using local development url {ApiConstants.ApiServerLocalDevelopment}", nameof(GetBaseUrlFromCountryCode));

            // Lower-casing makes the match case-insensitive: "CN" and "cn" both choose the China
            // server. Every other code, empty ones included, gets the default server.
            switch (countryCode.ToLower())
            {
                case "cn":
                    Log.Debug($"Using China url {ApiConstants.ApiServerChina}", nameof(GetBaseUrlFromCountryCode));
                    return ApiConstants.ApiServerChina;
                default:
                    Log.Debug($"Using EU url {ApiConstants.ApiServerDefault}", nameof(GetBaseUrlFromCountryCode));
                    return ApiConstants.ApiServerDefault;
            }
        }
    }
}
