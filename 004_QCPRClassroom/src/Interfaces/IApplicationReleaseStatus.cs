/*
 * Reports release status; AppConstants reads it once into AppNotInProduction.
 */
namespace QCPRClassroom.Interfaces
{
    public interface IApplicationReleaseStatus
    {
        bool IsNotRunningInProduction();
    }
}
