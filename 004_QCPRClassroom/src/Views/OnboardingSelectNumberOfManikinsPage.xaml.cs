/*
 * Lets the user choose how many manikins to use, from 1 to 42, during onboarding. The constructor
 * fills the picker with the strings "1" to "42" and listens for selection changes. Each change
 * stores the parsed count in the shared settings and allows moving forward only when the count is
 * in range. When the binding context changes, a saved count is shown again; otherwise moving
 * forward is blocked.
 */
using System;
using QCPRClassroom.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QCPRClassroom.Language;
using QCPRClassroom.Enums;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingSelectNumberOfManikinsPage : PageBase
    {
        /// <summary>
        /// The picker contents and both range checks use this bound, so they stay in step.
        /// </summary>
        private static int maxManikins = 42;

        public OnboardingSelectNumberOfManikinsPage() : base(false)
        {
            InitializeComponent();
            Orientation = Device.Idiom == TargetIdiom.Phone ? QCPRClassroom.Enums.PageOrientation.Portrait : QCPRClassroom.Enums.PageOrientation.Landscape;
            AddNumberPickerValues();
            NumberPicker.SelectedIndexChanged += NumberPickerChanged;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AdjustViewNotch(PageContainer);
        }

        private void NumberPickerChanged(object sender, EventArgs e)
        {

            // Picker items are strings, so the choice is parsed back to a number, and a failed
            // parse blocks moving forward.
            if (int.TryParse(NumberPicker.SelectedItem.ToString(), out int numberOfManikins))
            {
                QCPRClassroom.Settings.Settings.CanGoForward = (numberOfManikins > 0) && (numberOfManikins <= maxManikins);
                QCPRClassroom.Settings.Settings.NumberOfManikins = numberOfManikins;

            }
            else
            {
                QCPRClassroom.Settings.Settings.CanGoForward = false;
            }
        }

        private void AddNumberPickerValues()
        {
            for (int i = 1; i <= maxManikins; i++)
            {
                NumberPicker.Items.Add($"{i}");
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (QCPRClassroom.Settings.Settings.NumberOfManikins > 0 && QCPRClassroom.Settings.Settings.NumberOfManikins <= maxManikins)
            {
                // Items start at "1", so a saved count of 5 selects index 4.
                NumberPicker.SelectedIndex = QCPRClassroom.Settings.Settings.NumberOfManikins - 1;
                QCPRClassroom.Settings.Settings.CanGoForward = true;
            }
            else
            {
                QCPRClassroom.Settings.Settings.CanGoForward = false;
            }
        }
    }
}
