/*
 * Shows the privacy policy popup on the UI thread and turns the user's answer into an awaitable
 * bool. Each call builds a fresh popup around the given view model, subscribes to its Answered
 * event and pushes it onto the popup navigation stack. The returned task completes when Answered
 * first fires.
 */
using System.Threading.Tasks;
using Zalrevel.PCL.Common.Helpers;
using Plugin.Settings;
using QCPRClassroom.Controls.PopUp;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.PopUps
{
    public class PopupManager
    {
        public Task<bool> DisplayAlert(PrivacyPolicyPopupViewModel privacyPolicyPopupViewModel)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            // The popup is built and pushed on the main thread, so callers on any thread get the
            // task back right away.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var popup = new PrivacyPolicyPopup(privacyPolicyPopupViewModel);
                    // TrySetResult keeps only the first answer; any later Answered events are
                    // ignored instead of throwing.
                    popup.Answered += (s, answer) => taskCompletionSource.TrySetResult(answer);
                    PopupNavigation.Instance.PushAsync(popup);
                }
                catch (System.Exception ex)
                {
                    Log.Error("Popup failed", ex, "PPM01");
                    throw;
                }
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Same flow and error logging as the overload above, but the answer is awaited inside the
        /// method.
        /// </summary>
        public async Task<bool> DisplayAlert(
            PopupManager instance,
            PrivacyPolicyPopupViewModel privacyPolicyPopupViewModel)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var popup = new PrivacyPolicyPopup(privacyPolicyPopupViewModel);
                    popup.Answered += (s, answer) => taskCompletionSource.TrySetResult(answer);
                    PopupNavigation.Instance.PushAsync(popup);
                }
                catch (System.Exception ex)
                {
                    Log.Error("Popup failed", ex, "PPM01");
                    throw;
                }
            });

            return await taskCompletionSource.Task;
        }
    }
}
