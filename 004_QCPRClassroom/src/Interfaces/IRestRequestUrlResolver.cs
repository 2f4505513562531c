/*
 * Resolves the backend URL for an entity, either on its own or from a given country code.
 */
using System.Threading.Tasks;

namespace QCPRClassroom.Interfaces
{
    public interface IRestRequestUrlResolver
    {
        Task<string> GetBackendUrl(string entity);
        string GetBackendUrlFromCountryCode(string countryCode, string entity);
    }
}
