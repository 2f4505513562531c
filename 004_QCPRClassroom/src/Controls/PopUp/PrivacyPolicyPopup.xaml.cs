/*
 * Shows a privacy-policy popup that removes itself when its view model raises PopupClose or the
 * yes handler runs, then reports true through Answered.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Zalrevel.Accessibility;
using QCPRClassroom.Controls.PopUps;

namespace QCPRClassroom.Controls.PopUp
{
    public partial class PrivacyPolicyPopup : PopupPage
    {
        /// <summary>
        /// Unlike the view-model constructor, this one leaves the binding context unset, does not
        /// subscribe to PopupClose and keeps background-click dismissal.
        /// </summary>
        public PrivacyPolicyPopup()
        {
            InitializeComponent();
        }

        public PrivacyPolicyPopup(PrivacyPolicyPopupViewModel viewModel)
        {
            InitializeComponent();

            viewModel.PopupClose += PrivacyPopup_Close;

            this.CloseWhenBackgroundIsClicked = false;

            BindingContext = viewModel;
        }

        /// <summary>
        /// Starts as an empty handler, so calling it with no subscribers cannot throw.
        /// </summary>
        public EventHandler<bool> Answered = (a, b) => { };

        private async void PrivacyPopup_Close(object sender, EventArgs e)
        {
            // The removal is awaited first, so Answered subscribers run after the popup is gone.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
            Answered(sender, true);
        }

        private async void YesButtonClicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
            Answered(sender, true);
        }
    }
}
