/*
 * Notified with the new items layout orientation when orientation changes.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Interfaces
{
    public interface ILayoutOrientation
    {
        void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation);
    }
}
