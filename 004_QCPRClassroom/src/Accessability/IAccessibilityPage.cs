/*
 * Lets a page handle an accessibility swipe and report whether it did.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Accessability
{
    public interface IAccessibilityPage
    {
        bool HandleAccessibilityScroll(SwipeDirection direction);
    }
}
