/*
 * Loads organizations asynchronously as an observable collection ready for binding.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QCPRClassroom.Models;

namespace QCPRClassroom.Interfaces
{
    public interface IOrganizationService
    {
        Task<ObservableCollection<OrganizationModel>> GetOrganizationsAsync();
    }
}
