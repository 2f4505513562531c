/*
 * Opens another app or a map location, returning whether it could.
 */
using QCPR.Common;

namespace QCPRClassroom.Interfaces
{
    public interface IExternalOpener
    {
        bool NavigateToApp(AppType appType, bool goToNextPage = false);

        bool NavigateToMap(double latitude, double longitude);
    }
}
