/*
 * Shows confirm, privacy policy and error popups and returns a bool result; each kind can be built
 * from plain strings or from a prepared view model or page.
 */
using QCPRClassroom.Controls.PopUp;
using QCPRClassroom.Controls.PopUps;
using System.Threading.Tasks;

namespace QCPRClassroom.Interfaces
{
    public interface IPopupService
    {
        Task<bool> ShowPopupAsync(PopupViewModel viewModel);
        /// <summary>
        /// Title defaults to null, and the no button is shown unless showNoButton is false.
        /// </summary>
        Task<bool> ShowPopupAsync(string yesText, string noText, string content, string title = null, bool showNoButton = true);

        Task<bool> ShowPrivacyPolicyPopupAsync(string yesText, string content, string title, bool showNoButton);
        Task<bool> ShowPrivacyPolicyPopupAsync(PrivacyPolicyPopupViewModel viewModel);

        Task<bool> ShowErrorPopupAsync(string shortErrorMessage, string errorCode, bool removeLastPopup = false);
        Task<bool> ShowPrivacyPolicyPopupAsync(PrivacyPolicyPopup popupPage);
    }
}
