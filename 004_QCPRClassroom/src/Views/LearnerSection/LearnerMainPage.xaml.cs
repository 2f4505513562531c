/*
 * Holds a classroom code entry to digits and at most six characters, and sets the view model's
 * enter-button flag only when the entry holds exactly six characters. The view model is read from
 * the binding context each time it changes. The text handler is attached when the page appears and
 * detached when it disappears.
 */
using System;
using System.Linq;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Services;
using QCPRClassroom.Styles;
using QCPRClassroom.ViewModels.LearnerSection;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views.LearnerSection
{
// ReSharper disable once UnusedMember.Global
// ReSharper disable once RedundantExtendsListEntry
    public partial class LearnerMainPage : PageBase
    {
        private LearnerMainPageViewModel _learnerMainPageViewModel;

        public LearnerMainPage() : base(false)
        {
            InitializeComponent();
            EnterButton.On<iOS>().SetCanBecomeFirstResponder(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            codeEntryField.Focus();
            // Removing before adding keeps a single subscription even if the page appears again
            // without disappearing in between.
            codeEntryField.TextChanged -= ValidateClassroomCode;
            codeEntryField.TextChanged += ValidateClassroomCode;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _learnerMainPageViewModel = (LearnerMainPageViewModel) BindingContext;
        }

        private void ValidateClassroomCode(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    // When any character is not a digit, only the last character is dropped, which
                    // handles one typed key; setting Text raises TextChanged again with the
                    // trimmed value.
                    var isValid = e.NewTextValue.ToCharArray().All(x => char.IsDigit(x));
                    ((Xamarin.Forms.Entry) sender).Text = isValid ? e.NewTextValue : e.NewTextValue.Remove(e.NewTextValue.Length - 1);
                }
                // These checks still use the original NewTextValue, so typing a seventh digit
                // after "123456" restores "123456" and leaves the button flag as it was.
                if (e.NewTextValue.Length > 6)
                {
                    ((Xamarin.Forms.Entry) sender).Text = e.OldTextValue;
                    return;
                }

                if (e.NewTextValue.Length == 6)
                {
                    _learnerMainPageViewModel.EnterCodeButtonEnabled = true;
                }
                else
                {
                    _learnerMainPageViewModel.EnterCodeButtonEnabled = false;
                }
            }
            catch (Exception exception)
            {
                Log.Error("Validate Classroom code", exception, "LM001");
            }
        }

        protected override void OnDisappearing()
        {
            codeEntryField.TextChanged -= ValidateClassroomCode;
            base.OnDisappearing();
        }
    }
}
