/*
 * Page where a learner enters a nickname: it focuses the entry when shown, keeps the text at 15
 * characters or fewer, and sets the view model's enter-button flag from whether any text is
 * present. The text-changed handler is attached only while the page is visible, and the view model
 * comes from the binding context.
 */
using System;
using QCPRClassroom.ViewModels.LearnerSection;
using QCPRClassroom.Language;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Zalrevel.PCL.Common.Helpers;

namespace QCPRClassroom.Views.LearnerSection
{
    public partial class LearnerNickNamePage : PageBase
    {
        LearnerNickNameViewModel _learnerNicknameViewModel;

        public LearnerNickNamePage() : base(false)
        {
            InitializeComponent();
            EnterNicknameButton.On<iOS>().SetCanBecomeFirstResponder(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            nickNameEntryField.Focus();
            // Removing before adding keeps a single subscription if OnAppearing runs more than
            // once.
            nickNameEntryField.TextChanged -= ValidateNickname;
            nickNameEntryField.TextChanged += ValidateNickname;
        }

        protected override void OnDisappearing()
        {
            nickNameEntryField.TextChanged -= ValidateNickname;
            base.OnDisappearing();
        }

        void ValidateNickname(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A 16th character is undone by restoring the previous text, so the length never
                // grows past 15.
                if (e.NewTextValue.Length > 15)
                {
                    ((Xamarin.Forms.Entry)sender).Text = e.OldTextValue;
                }
                if (e.NewTextValue.Length > 0)
                {
                    _learnerNicknameViewModel.EnterButtonEnabled = true;
                }
                else
                {
                    _learnerNicknameViewModel.EnterButtonEnabled = false;
                }
            }
            catch (Exception error)
            {
                Log.Error("Validate Nickname", error, "LNN001", null);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // ValidateNickname writes its enter-button flag through this field.
            _learnerNicknameViewModel = (LearnerNickNameViewModel)BindingContext;
        }
    }
}
