// Stand-in for Rg.Plugins.Popup: a page shown above the application's pages by PopupNavigation.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>A content page shown as a popup.</summary>
    public class PopupPage : ContentPage
    {
        /// <summary>Gets or sets whether a tap outside the popup's content closes it.</summary>
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>Gets or sets how the popup animates in and out.</summary>
        public ScaleAnimation Animation { get; set; }
    }
}
