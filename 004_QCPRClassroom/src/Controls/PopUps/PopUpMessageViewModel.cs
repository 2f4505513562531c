/*
 * Holds the text and button settings for a message popup. Button labels fall back to the localized
 * No and Yes texts.
 */
using Prism.Services;
using Prism.Mvvm;
using Xamarin.Forms;
using QCPRClassroom.Language;
using QCPRClassroom.Controls.PopUp;

namespace QCPRClassroom.Controls.PopUps
{
    public class PopUpMessageViewModel : BindableBase
    {
        public string Title { get; set; }
        public string Content { get; set; }

        public string CustomNoText { get; set; }
        public string CustomYesText { get; set; }

		public bool ShowNoButton { get; set; } = true;
		
		/// <summary>
		/// Only a null custom label falls back to the localized text; an empty string is kept as
		/// set.
		/// </summary>
		public string NoText => CustomNoText ?? Localization.No;
        public string YesText => CustomYesText ?? Localization.Yes;
    }
}
