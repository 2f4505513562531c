/*
 * Shows modal popups on the popup navigation stack and turns the user's answer into a Task<bool>.
 * The general and error overloads all funnel into the private ShowPopupAsync. It pushes a PopUp
 * page and waits for the page's Answered event. It then removes the page and only afterwards
 * completes the task with the answer. The privacy-policy overloads push a PrivacyPolicyPopup and
 * return the task of their own completion source. Error popups can first remove a PopUp already on
 * top of the stack.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using QCPRClassroom.Controls.PopUp;
using QCPRClassroom.Controls.PopUps;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using Prism.Services;

namespace QCPRClassroom.Services
{
    public class PopupService : IPopupService
    {
        /// <summary>
        /// Always stacks on top of any open popup; nothing is removed first.
        /// </summary>
        public Task<bool> ShowPopupAsync(PopupViewModel viewModel)
        {
            return ShowPopupAsync(viewModel, false);
        }

        /// <summary>
        /// By default the popup has no title and shows the No button.
        /// </summary>
        public Task<bool> ShowPopupAsync(string yesText, string noText, string content, string title = null, bool showNoButton = true)
        {
            var popupViewModel = new PopupViewModel()
            {
                Content = content,
                YesText = yesText,
                NoText = noText,
                Title = title,
                ShowNoButton = showNoButton,
            };
            return ShowPopupAsync(popupViewModel);
        }

        public Task<bool> ShowPrivacyPolicyPopupAsync(string yesText, string content, string title, bool showNoButton)
        {
            var popupPage = new PrivacyPolicyPopup(new PrivacyPolicyPopupViewModel()
            {
                Content = content,
                Title = title,
                CustomYesText = yesText,
                ShowNoButton = showNoButton,
            });
            var tcs = new TaskCompletionSource<bool>();
            PopupNavigation.Instance.PushAsync(popupPage);

            return tcs.Task;
        }

        public Task<bool> ShowPrivacyPolicyPopupAsync(PrivacyPolicyPopupViewModel viewModel)
        {
            var popupPage = new PrivacyPolicyPopup(viewModel);
            var tcs = new TaskCompletionSource<bool>();
            PopupNavigation.Instance.PushAsync(popupPage);

            return tcs.Task;
        }

        public Task<bool> ShowPrivacyPolicyPopupAsync(PrivacyPolicyPopup popupPage)
        {
            var tcs = new TaskCompletionSource<bool>();
            PopupNavigation.Instance.PushAsync(popupPage);

            return tcs.Task;
        }

        /// <summary>
        /// The title joins the localized error word, " - " and the code: code "ER1" gives
        /// "&lt;Error&gt; - ER1". Only an OK button is shown. With removeLastPopup set, a PopUp
        /// already on top is replaced instead of stacked on.
        /// </summary>
        public Task<bool> ShowErrorPopupAsync(string shortErrorMessage, string errorCode, bool removeLastPopup = false)
        {
            var popupViewModel = new PopupViewModel()
            {
                Content = shortErrorMessage,
                YesText = Localization.Ok,
                NoText = string.Empty,
                Title = Localization.Error + " - " + errorCode,
                ShowNoButton = false
            };
            return ShowPopupAsync(popupViewModel, removeLastPopup);
        }

        private Task<bool> ShowPopupAsync(PopupViewModel viewModel, bool removeLastPopup)
        {
            if (removeLastPopup)
            {
                RemoveLastPopupPage();
            }

            var popupPage = new PopUp(viewModel);
            var tcs = new TaskCompletionSource<bool>();
            PopupNavigation.Instance.PushAsync(popupPage);
            // The answer is set only after RemovePageAsync finishes, so an awaiting caller resumes
            // with the page already gone. ContinueWith runs however the removal ends, so the
            // answer is delivered even if removal faults.
            popupPage.Answered += (s, result) =>
            {
                PopupNavigation.Instance.RemovePageAsync(popupPage).ContinueWith(t =>
                {
                    tcs.SetResult(result);
                });
            };

            return tcs.Task;
        }

        /// <summary>
        /// Does nothing on an empty stack. Only a top page of type PopUp is removed; other popup
        /// pages stay. The removal is started but not awaited.
        /// </summary>
        private void RemoveLastPopupPage()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                var lastPopup = popups[popups.Count - 1];
                if (lastPopup is PopUp)
                {
                    PopupNavigation.Instance.RemovePageAsync(lastPopup);
                }
            }
        }
    }
}
