/*
 * Forces the given PageOrientation, which may be a combined flag value.
 */
using QCPRClassroom.Enums;

namespace QCPRClassroom.Services
{
    public interface IOrientationHandler
    {
        void ForceOrientation(PageOrientation orientation);
    }
}
