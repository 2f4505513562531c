/*
 * Supplies the privacy policy popup's texts and a close command. Only Title raises change
 * notification. Button labels fall back to the localized No and Yes texts.
 */
using System;
using System.Windows.Input;
using Prism.Mvvm;
using QCPRClassroom.Language;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.PopUps
{
    public class PrivacyPolicyPopupViewModel : BindableBase
    {
        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
		
        public string Content { get; set; }

        public string CustomNoText { get; set; }
        public string CustomYesText { get; set; }

		public bool ShowNoButton { get; set; } = true;
		
		public string NoText => CustomNoText ?? Localization.No;
        public string YesText => CustomYesText ?? Localization.Yes;
        
        #region COMMANDS
        public event EventHandler PopupClose;
        /// <summary>
        /// Each read of the property creates a new Command; executing it raises PopupClose for its
        /// subscribers.
        /// </summary>
        public ICommand ClosePopupCommand => new Command(() => {
            PopupClose?.Invoke(this, new EventArgs());
        });
        #endregion
    }
}
