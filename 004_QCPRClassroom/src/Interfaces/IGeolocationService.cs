/*
 * Location lookups: current and last known position, provider status, a country code from GPS or
 * locale, a China check on a code, and learner location data.
 */
using System.Threading.Tasks;
using QCPR.PCL.GeoLocation;
using QCPR.PCL.Models;

namespace QCPRClassroom.Interfaces
{
    public interface IGeolocationService
    {
        Location LastKnownLocation { get; }

        Task<Location> GetLocationAsync();
        Task<string> GetCountryCodeFromGpsOrLocale();
        Task<LocationProviderStatus> GetStatus();
        string GetCountryCodeFromLocale();
        bool IsLocatedInChinaBasedOnCountryCode(string countryCode);
        Task<QCPRClassroom.Models.LearnerLocationData> GetLearnerLocation();
    }
}
