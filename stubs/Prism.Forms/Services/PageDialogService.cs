// Stand-in for Prism.Forms: alerts shown through Xamarin.Forms' Page.DisplayAlert on the page now shown.
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services
{
    /// <summary>Shows alerts.</summary>
    public interface IPageDialogService
    {
        /// <summary>Shows an alert with one button.</summary>
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        /// <summary>Shows an alert with two buttons; true when the accept button was chosen.</summary>
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    /// <summary>Shows alerts on the page now shown (the top modal page, else the main page's top page).</summary>
    public class PageDialogService : IPageDialogService
    {
        /// <inheritdoc />
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => CurrentPage.DisplayAlert(title, message, cancelButton);

        /// <inheritdoc />
        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => CurrentPage.DisplayAlert(title, message, acceptButton, cancelButton);

        private static Page CurrentPage => PageUtilities.GetCurrentPage()
            ?? throw new InvalidOperationException("No page is shown to display the alert on.");
    }
}
