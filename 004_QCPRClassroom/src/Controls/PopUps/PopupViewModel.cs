/*
 * Popup view model whose title, content, button labels and No-button visibility each raise change
 * notification through SetProperty. Bound views update when a value is reassigned.
 */
using Prism.Mvvm;

namespace QCPRClassroom.Controls.PopUps
{
    public class PopupViewModel : BindableBase
    {
        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
		
		/// <summary>
		/// Starts false, unlike the other popup view models, where ShowNoButton starts true.
		/// </summary>
		bool _showNoButton;
        public bool ShowNoButton
        {
            get => _showNoButton;
            set => SetProperty(ref _showNoButton, value);
        }

        string _content;
        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        string _noText;
        public string NoText
        {
            get => _noText;
            set => SetProperty(ref _noText, value);
        }

        string _yesText;
        public string YesText
        {
            get => _yesText;
            set => SetProperty(ref _yesText, value);
        }
    }
}
