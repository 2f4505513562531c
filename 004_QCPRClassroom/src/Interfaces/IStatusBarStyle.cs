/*
 * Switches status bar content between light and dark and shows or hides it.
 */
using Xamarin.Forms.Internals;

namespace QCPRClassroom.Interfaces
{
    [Preserve(AllMembers = true)]
    public interface IStatusBarStyle
    {
        void SetLightContent();
        void SetDarkContent();
        void SetIsVisible(bool isVisible);
    }
}
