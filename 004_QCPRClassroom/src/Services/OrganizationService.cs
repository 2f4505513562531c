/*
 * Fetches the organization list from the backend over HTTP. The URL comes from the injected
 * resolver, and the JSON body is deserialized into an observable collection. A non-success status
 * yields an empty collection instead of an error.
 */
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using Newtonsoft.Json;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models;
using System;
using System.Net.Http;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.Threading.Tasks;

namespace QCPRClassroom.Services
{
    public class OrganizationService : IOrganizationService
    {
        readonly IRestRequestUrlResolver _restRequestUrlResolver;
        readonly ISettingsService _settingsService;

        public OrganizationService(IRestRequestUrlResolver restRequestUrlResolver, ISettingsService settingsService)
        {
            _restRequestUrlResolver = restRequestUrlResolver;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Network and deserialization errors reach the caller unchanged; only a non-success HTTP
        /// status becomes an empty result. A JSON body of null deserializes to null.
        /// </summary>
        public async Task<ObservableCollection<OrganizationModel>> GetOrganizationsAsync()
        {
            try
            {
                // A new HttpClient is created per call and disposed at the end of the using block.
                using (var client = new HttpClient())
                {
                    string uri = await _restRequestUrlResolver.GetBackendUrl("organizations");
                    var response = await client.GetAsync(uri);

                    if (response.IsSuccessStatusCode)
                    {
                        return JsonConvert.DeserializeObject<ObservableCollection<OrganizationModel>>(await response.Content.ReadAsStringAsync());
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return new ObservableCollection<OrganizationModel>();
        }
    }
}
