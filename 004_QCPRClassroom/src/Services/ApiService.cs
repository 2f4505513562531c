/*
 * Sends session data to a backend and reads course types from it over HTTP, using Newtonsoft.Json
 * for the JSON bodies. PostAsync maps a scoring data set to a session DTO through the injected
 * mapper, serialises it and posts it to a URL the caller supplies. Any failure there is logged and
 * becomes a false result. GetCourseTypesAsync works out its URL from the device's country code,
 * then fetches and deserialises the course type list. On failure it logs and rethrows, so callers
 * must catch exceptions there but only check the bool when posting.
 */
using Zalrevel.PCL.Common.Helpers;
using Newtonsoft.Json;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models.Mapper;
using SharedAppWeb.DTOs;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace QCPRClassroom.Services
{
    public class ApiService : IApiService
    {
        private readonly IGeolocationService _geoLocationService;
        private readonly ISettingsService _settingsService;
        private readonly AppToDatabaseMapper _appToDatabaseMapper;
        private readonly IRestRequestUrlResolver _restRequestUrlResolver;

        public ApiService(IGeolocationService geoLocationService, ISettingsService settingsService, AppToDatabaseMapper appToDatabaseMapper,
                          IRestRequestUrlResolver restRequestUrlResolver)
        {
            _geoLocationService = geoLocationService;
            _settingsService = settingsService;
            _appToDatabaseMapper = appToDatabaseMapper;
            _restRequestUrlResolver = restRequestUrlResolver;
        }

        public async Task<bool> PostAsync(ScoringDataSetDto dataSet, string backEndUrl)
        {
            try
            {
                Log.Debug($"Sending sessiondata to url: {backEndUrl}");
                // DateTimeZoneHandling.Utc writes DateTime values converted to UTC, so timestamps
                // in the body share one zone whatever the device's local time zone is.
                var sessionDataAsJson = JsonConvert.SerializeObject(_appToDatabaseMapper.MakeSessionDTO(dataSet),
                    new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });
                Log.Debug(sessionDataAsJson);
                using (var httpClient = new HttpClient())
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, backEndUrl)
                    {
                        Content = new StringContent(sessionDataAsJson, Encoding.UTF8,
                        "application/json"),
                    };
                    var response = await httpClient.SendAsync(request, CancellationToken.None);
                    // A non-success status throws here, so control goes to the catch below and the
                    // method returns false instead of true.
                    response.EnsureSuccessStatusCode();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from mapping or serialisation, raised before any request is sent,
                // also end up here and give a false result.
                Log.Error("Error uploading session (POST) to web api", ex, "RRH004");
            }
            return false;
        }

        public async Task<IList<CourseTypeDTO>> GetCourseTypesAsync()
        {
            try
            {
                // The country code picks the regional backend; the GPS lookup or locale fallback
                // is awaited before the request is made.
                var backEndUrl = _restRequestUrlResolver.GetBackendUrlFromCountryCode(await _geoLocationService
                                                .GetCountryCodeFromGpsOrLocale(), "coursetypes");
                using (var httpClient = new HttpClient())
                {
                    var response = await httpClient.GetAsync(backEndUrl);
                    response.EnsureSuccessStatusCode();
                    // A JSON body of null deserialises to a null list, and that null is returned
                    // to the caller unchanged.
                    return JsonConvert.DeserializeObject<IList<CourseTypeDTO>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error getting course types from web api", ex, "RRH001");
                // A bare throw keeps the original stack trace, and unlike PostAsync this method
                // lets the failure reach the caller.
                throw;
            }
        }
    }
}
